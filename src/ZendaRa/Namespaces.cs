// 旧工具包的命名空间，现已没有类型；保留占位以便旧的 using 仍能编译
namespace ZendaRaKit.StrategyGameKit
{
    /// <summary>
    /// The same empty internal class repeats for each namespace below. Being internal, these
    /// classes are not visible to other assemblies.
    /// </summary>
    internal static class StrategyGameKitPlaceholder
    {
    }
}

namespace ZendaRaKit.State
{
    internal static class StatePlaceholder
    {
    }
}

namespace ZendaRa.Animation
{
    internal static class AnimationPlaceholder
    {
    }
}

namespace ZendaRa.Timers
{
    internal static class TimersPlaceholder
    {
    }
}

namespace ZendaRa.ObjectPools
{
    internal static class ObjectPoolsPlaceholder
    {
    }
}
