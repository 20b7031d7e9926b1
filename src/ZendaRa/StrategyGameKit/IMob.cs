/*
 * Contract for a moving character: its animation state, facing, current and previous velocity and
 * grounding, with velocity setters, Translate and an event for animation-state changes.
 */
using System;

using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface IMob
    {
        AnimationState AnimationState { get; }
        int FacingDirection { get; }
        int LastFacedDirection { get; }
        Vector2 Velocity { get; }
        Vector2 PreviousVelocity { get; }
        bool Grounded { get; }
        event EventHandler<AnimationEventArgs> ChangeAnimationState;

        void SetVelocityX(float x);
        void SetVelocityY(float y);
        void Translate(float x, float y, bool applyYTransformsInWorldSpace);
    }
}
