/*
 * Each interval tick adds value to blood, capped at MaxBlood and skipped on a dead target. For
 * example, blood 90, max 100 and value 20 set blood to 100.
 */
using UnityEngine;

/// <summary>
/// 回血BUFF：每隔interval秒回复value点血量，不超过血量上限
/// </summary>
public class Buff_AutoCure : Buff
{
    protected override void DoBuff()
    {
        if (character_goal.Extension.IsDead)
        {
            return;
        }
        character_goal.Extension.SetBlood(Mathf.Min(character_goal.Extension.MaxBlood, character_goal.Extension.Blood + buffData.value), true);
    }
}
