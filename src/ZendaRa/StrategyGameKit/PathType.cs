/*
 * Straight-line or parabola paths, each with or without aiming at a target.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum PathType
    {
        StraightLine_NoTarget,
        Parabola_NoTarget,
        StraightLine_AimTarget,
        Parabola_AimTarget
    }
}
