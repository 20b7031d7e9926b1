/*
 * Buff that sets the target's slow-down rate from its buff value and sets the rate back to zero on
 * removal.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 迟缓BUFF
/// </summary>
public class Buff_SlowDown : Buff
{
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        // The buff value is read as a percentage and divided by 100 to give the rate.
        character_goal.Extension.SlowDownRate = buffInfo.BuffData.value / 100;
    }


    /// <summary>
    /// 删除动作
    /// </summary>
    public override void OnRemove()
    {
        // Writes zero rather than any rate that was in place before Init.
        character_goal.Extension.SlowDownRate = 0;
    }
}
