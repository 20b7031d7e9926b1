/*
 * One character type (the hero, the base or a unit) as the data asset describes it. Level and
 * Unlock are also saved per character in a protobuf file "CharacterData_<Id>", the way AttackData
 * saves its level and unlock state, so upgrades and unlocks survive a restart. Init also gathers
 * the character's growth levels from the growth config into growList (ordered by level, from
 * "002" on: "001" is LV.1, the character's own values), so StrategyGameData must initialize
 * characterGrowDataConfig before characterDataConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

[Serializable]
public class CharacterData : XJProtobufHelper
{
    public string Id;

    public ZendaRaObject zendaRaObject;

    public CharacterType selfType;

    public AttackTargetType targetType;

    public float attack;

    public float defence;

    public float hp;

    public float RageConsume;

    public string AIBehaviorId;

    public string attackId_1;

    public string attackId_2;

    public float attackDistance_1;

    public float attackDistance_2;

    public float warningDistance;

    public float speed_forward;

    public float speed_back;

    public float speed_warning;

    public DeathType deathType;

    public string DeathSpecialEffect;

    public string deathTone;

    /// <summary>
    /// Growth levels of this character: growList[Level - 1] holds the values at Level, i.e. grow
    /// level Level + 1 (UpgradeCoreView's "998" + (Level + 2) is the next one). Filled by Init from
    /// StrategyGameData.characterGrowDataConfig when the asset leaves it empty.
    /// </summary>
    public List<CharacterGrowData> growList;

    [SerializeField]
    private int level;

    [SerializeField]
    private bool unlock;

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            WriteToProtobuf();
        }
    }

    public bool Unlock
    {
        get
        {
            return unlock;
        }
        set
        {
            unlock = value;
            WriteToProtobuf();
        }
    }

    public override void Init()
    {
        Initialize(GetType().Name + "_" + Id);

        if (growList.Count == 0)
        {
            growList = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataList
                .Where(gd => gd.characterId == Id && gd.level != "001")
                .OrderBy(gd => gd.level, StringComparer.Ordinal)
                .ToList();
        }
    }

    public override void ReadFromProtobuf()
    {
        var buffer = File.ReadAllBytes(protobufFilePath);
        var temp = AttackDataProtobuf.Parser.ParseFrom(buffer);
        Id = temp.Id;
        level = temp.Level;
        unlock = temp.Unlock;
    }

    public override void WriteToProtobuf()
    {
        var temp = new AttackDataProtobuf();
        temp.Id = Id;
        temp.Level = level;
        temp.Unlock = unlock;
        byte[] buffer;
        using (var ms = new MemoryStream())
        {
            temp.WriteTo(ms);
            buffer = ms.ToArray();
        }

        File.WriteAllBytes(protobufFilePath, buffer);
    }
}
