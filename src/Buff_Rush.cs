/*
 * Buff that waits for a number of seconds equal to its buff value, then raises the target's
 * forward speed by that same value and attaches a first-attack award buff. Init restarts the delay
 * coroutine. buffEffect records whether the boost has landed, so OnRemove subtracts the speed only
 * when it was actually added.
 */
using System.Collections;
using ZendaRa.StrategyGameKit;

public class Buff_Rush : Buff
{
    private bool buffEffect;

    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        this.buffEffect = false;
        // Stops any earlier delay on this component so a re-init cannot apply the boost twice.
        base.StopAllCoroutines();
        base.StartCoroutine(this.WaitForSecond());
    }

    public override void OnRemove()
    {
        if (this.buffEffect)
        {
            this.character_goal.CharacterData.speed_forward -= this.buffData.value;
        }
    }

    private IEnumerator WaitForSecond()
    {
        yield return Yielders.GetWaitForSeconds(buffData.value);
        this.character_goal.CharacterData.speed_forward += this.buffData.value;
        Buff buff = this.character_goal.gameObject.AddComponent<Buff_FirstAttackAward>();
        buff.Init(new BuffInfo(StrategyGameData.Instance.attackDataConfig.buffDataDictionary["key"]), this.character_goal, this.character_goal);
        this.buffEffect = true;
    }
}
