/*
 * Init first registers the buff, then force-removes any Dizzy buff already on the target through
 * BuffSystem. Later dizzy buffs are blocked because Buff_Dizzy checks for this type.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 免疫眩晕BUFF：带着它的角色不会眩晕，已有的眩晕立即解除
/// </summary>
public class Buff_AntiDizzy : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (character_goal.Extension.ContainsBuff(BuffType.Buff_Dizzy))
        {
            BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_Dizzy, character_goal);
        }
    }
}
