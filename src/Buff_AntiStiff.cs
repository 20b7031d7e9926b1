/*
 * Init registers the buff, then clears any Freeze and then any Dizzy buff already on the target.
 * Both Buff_Freeze and Buff_Dizzy check for this type, so new ones are refused while it lasts.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 免疫硬直BUFF：带着它的角色被打中时不进入受击状态，也不会被冰冻、眩晕，已有的冰冻和眩晕立即解除
/// </summary>
public class Buff_AntiStiff : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (character_goal.Extension.ContainsBuff(BuffType.Buff_Freeze))
        {
            BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_Freeze, character_goal);
        }
        if (character_goal.Extension.ContainsBuff(BuffType.Buff_Dizzy))
        {
            BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_Dizzy, character_goal);
        }
    }
}
