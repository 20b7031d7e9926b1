/*
 * Names the three spatial axes X, Y and Z.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum Axis
    {
        X,
        Y,
        Z
    }
}
