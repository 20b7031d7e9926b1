/*
 * Whenever the damage box on this object or its parent damages an opponent that is not a base,
 * pushes that opponent toward the main player's front point and gives it a 0.2-second pass-through
 * buff from the main player. The subscription is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

[RequireComponent(typeof(DamageBox_Warrior))]
public class PushTransormToTarget : MonoBehaviour
{
    private DamageBox_Warrior damageBox;
    private BuffData buffData;
    private BuffInfo buffInfo;
    
    private void OnEnable()
    {
        if(damageBox == null) damageBox = GetComponent<DamageBox_Warrior>();
        if(damageBox == null) damageBox = GetComponentInParent<DamageBox_Warrior>();
        buffData = new BuffData(BuffType.Buff_PassThrough_Temp);
        buffData.duration = 0.2f;
        buffInfo = new BuffInfo(buffData);
        damageBox.DamageEvent += OnDamage;
    }

    private void OnDisable()
    {
        damageBox.DamageEvent -= OnDamage;
    }

    private void OnDamage(object sender, System.EventArgs e)
    {
        Character target = (Character)sender;

        if (target.Extension.IsBase) return;

        if (target.Extension.TeamType == TeamType.Opponent)
        {
            // The sign of the gap picks the push direction, and the push amount is the gap times
            // 0.9, minus 0.2. Example: a gap of 3 gives addForce 1 and an amount of 2.5.
            float distance = FightSceneManager.Instance.MainPlayer.Extension.FrontPoint.x - target.Extension.FrontPoint.x;
            int addForce = (distance > 0f) ? 1 : -1;
            target.PushCharacter(Mathf.Abs(distance) * 0.9f - 0.2f, 0.2f, addForce);
            BuffSystem.GetInstance().AddSingleBuff(buffInfo, FightSceneManager.Instance.MainPlayer, target);
        }
    }
}
