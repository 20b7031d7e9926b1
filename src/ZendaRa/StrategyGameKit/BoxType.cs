/*
 * Two box shapes: Circle, value 0, and Square, value 1.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum BoxType
    {
        Circle,
        Square,
    }
}
