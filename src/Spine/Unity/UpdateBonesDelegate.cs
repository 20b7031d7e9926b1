/*
 * Callback type for ISkeletonAnimation's three events, which receives an ISkeletonAnimation.
 */
namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}
