/*
 * Gives access to an AnimationState through whichever component implements it.
 */
using UnityEngine;

namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }
}
