/*
 * Exposes a SkeletonDataAsset and a Skeleton from an implementing component.
 */
namespace Spine.Unity
{
    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }
}
