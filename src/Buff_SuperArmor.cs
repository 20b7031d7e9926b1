/*
 * Buff with no effect of its own: Init runs only the base setup and OnRemove does nothing.
 */
using ZendaRa.StrategyGameKit;

public class Buff_SuperArmor : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
    }

    public override void OnRemove()
    {
    }
}
