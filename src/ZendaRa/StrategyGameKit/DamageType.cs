/*
 * Eight damage kinds, with NONE as the default zero value.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum DamageType
    {
        NONE,
        BLOOD,
        ENERGY_MAX,
		ENERGY_TIME,
		MANUAL_TIME,
		NORMAL_TIME,
        ATTACK,
        DEFENCE
    }
}
