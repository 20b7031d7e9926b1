/*
 * DoBuff runs once straight from Init and then on every interval tick of the base Update. Each run
 * finds the NPC whose id is the buff value, then that NPC's character data. It then spawns the
 * unit for the target's team, offset along x by FacingDirection.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 召唤骷髅BUFF：加上时以及之后每隔interval秒，在角色身边为角色的队伍召唤一个NPC（value是NPC的Id）
/// </summary>
public class Buff_CallSkeleton : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        DoBuff();
    }

    protected override void DoBuff()
    {
        if (character_goal.Extension.IsDead)
        {
            return;
        }
        NPCData npcData;
        // value is a float cast to int before becoming the key, so 1001.0 looks up "1001". A
        // missing NPC only logs a warning and skips this tick.
        if (!StrategyGameData.Instance.npcConfig.npcDataDictionary.TryGetValue(((int)buffData.value).ToString(), out npcData))
        {
            Debugx.LogWarning("召唤骷髅BUFF找不到NPC: " + buffData.value);
            return;
        }
        CharacterData characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[npcData.characterId];
        // The spawn point is the target's position plus FacingDirection on x only.
        Vector3 position = character_goal.transform.position + new Vector3(character_goal.Extension.FacingDirection, 0f, 0f);
        CharacterLoader.Instance.GenerateOneUnit(characterData, character_goal.Extension.TeamType, new BornConfig(position), npcData);
    }
}
