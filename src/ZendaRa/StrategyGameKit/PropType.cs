/*
 * Two prop kinds: a projectile or a damage box.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum PropType
    {
        Projectile,
        DamageBox,
    }
}
