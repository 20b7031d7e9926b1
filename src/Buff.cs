/*
 * Init takes the buff's data, copying it when the value is overridden, and registers the buff in
 * the target's Extension.BuffList. Update then counts time only while the buff is still listed, so
 * taking it out of the list stops it without calling OnRemove. Subclasses override Init for
 * instant effects, DoBuff for ticks and OnRemove for cleanup.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// BUFF基类：挂在角色身上，加入角色的BuffList，每隔interval执行一次DoBuff，到duration后移除自己
/// </summary>
public class Buff : MonoBehaviour
{
    protected Character character_goal;

    public BuffData buffData;

    private float elapsedTime;

    private float nextIntervalTime;

    public virtual void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        buffData = buffInfo.BuffData;
        if (buffInfo.OverrideValue)
        {
            // The override builds a new BuffData, so changing value leaves buffInfo.BuffData as it
            // was. Only id, duration, interval and the effect path are copied across.
            buffData = new BuffData(buffInfo.BuffData.buffType);
            buffData.id = buffInfo.BuffData.id;
            buffData.duration = buffInfo.BuffData.duration;
            buffData.interval = buffInfo.BuffData.interval;
            buffData.effectResourcePath = buffInfo.BuffData.effectResourcePath;
            buffData.value = buffInfo.OverridedValue;
        }
        this.character_goal = character_goal;
        elapsedTime = 0f;
        nextIntervalTime = buffData.interval;
        // The Contains check keeps a buff from being listed twice if Init runs again.
        if (!character_goal.Extension.BuffList.Contains(this))
        {
            character_goal.Extension.BuffList.Add(this);
        }
    }

    public virtual void OnRemove()
    {
    }

    protected virtual void DoBuff()
    {
    }

    private void Update()
    {
        // 已经被移除（BuffSystem强制移除或角色重生时清空）的BUFF不再计时
        if (character_goal == null || !character_goal.Extension.BuffList.Contains(this))
        {
            return;
        }
        elapsedTime += Time.deltaTime;
        // The loop catches up on long frames and ticks only before duration. For example, with
        // interval 1 and duration 3, ticks happen at 1 and 2; at 3, nextIntervalTime is not below
        // duration, so the buff is removed instead. An interval of 0 never ticks.
        while (buffData.interval > 0f && elapsedTime >= nextIntervalTime && nextIntervalTime < buffData.duration)
        {
            DoBuff();
            nextIntervalTime += buffData.interval;
        }
        if (elapsedTime >= buffData.duration)
        {
            OnRemove();
            character_goal.Extension.BuffList.Remove(this);
            Destroy(this);
        }
    }
}
