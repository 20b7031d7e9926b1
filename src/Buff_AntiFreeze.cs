/*
 * Init first registers the buff, then force-removes any Freeze buff already on the target through
 * BuffSystem. Later freezes are blocked because Buff_Freeze checks for this type.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 免疫冰冻BUFF：带着它的角色不会被冰冻，已有的冰冻立即解除
/// </summary>
public class Buff_AntiFreeze : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (character_goal.Extension.ContainsBuff(BuffType.Buff_Freeze))
        {
            BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_Freeze, character_goal);
        }
    }
}
