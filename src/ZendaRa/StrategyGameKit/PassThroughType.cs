/*
 * Three pass-through kinds: not passing, or passing with or without damage.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum PassThroughType
    {
        NotPass,
        DamagePass,
        NoDamagePass
    }
}
