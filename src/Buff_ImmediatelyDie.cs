/*
 * On Init, unless the target is already dead, blood is set to 0 and DEAD is requested. The buff
 * has no tick, so afterwards it just stays listed until its duration ends.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 即刻死亡BUFF：加上时血量归零并死亡
/// </summary>
public class Buff_ImmediatelyDie : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (!character_goal.Extension.IsDead)
        {
            character_goal.Extension.SetBlood(0f, true);
            character_goal.State = CharacterState.DEAD;
        }
    }
}
