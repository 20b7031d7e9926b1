/*
 * Base Init registers the buff before the checks, so a refused dizzy has to take itself out of
 * BuffList and destroy itself. Its flag stays false, so OnDestroy then undoes nothing. Recover
 * hides the particle once, whether the buff ends through OnRemove at its duration or is destroyed
 * by a forced removal that skips OnRemove.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 眩晕BUFF：显示眩晕特效，交给眩晕移动器（BUFF_DIZZY）直到BUFF结束；免疫眩晕或硬直的角色不受影响
/// </summary>
public class Buff_Dizzy : Buff
{
    private bool dizzy;

    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (character_goal.Extension.IsDead || character_goal.Extension.ContainsBuff(BuffType.Buff_AntiDizzy) || character_goal.Extension.ContainsBuff(BuffType.Buff_AntiStiff))
        {
            character_goal.Extension.BuffList.Remove(this);
            Destroy(this);
            return;
        }
        dizzy = true;
        character_goal.Extension.DizzyParticle.gameObject.SetActive(true);
        character_goal.State = CharacterState.BUFF_DIZZY;
    }

    public override void OnRemove()
    {
        Recover();
        // The state goes back to IDLE_FIGHT only if it is still BUFF_DIZZY, so a state set
        // meanwhile, such as DEAD, is kept.
        if (!character_goal.Extension.IsDead && character_goal.State == CharacterState.BUFF_DIZZY)
        {
            character_goal.State = CharacterState.IDLE_FIGHT;
        }
    }

    private void OnDestroy()
    {
        Recover();
    }

    private void Recover()
    {
        // The flag makes Recover run once even when both OnRemove and OnDestroy call it.
        if (!dizzy)
        {
            return;
        }
        dizzy = false;
        character_goal.Extension.DizzyParticle.gameObject.SetActive(false);
    }
}
