/*
 * A context whose UIType path names the fight character select view prefab.
 */
using ZendaRa;

public class FightCharacterSelectContext : BaseContext
{
    public FightCharacterSelectContext() : base(new UIType("View/HomeScene/FightCharacterSelectView"))
    {
    }
}
