/*
 * Tracks the player's rage for the current stage. Start sets the maximum to the sum of RageConsume
 * over the fight candidate list. It sets the starting value from the stage, or from a global value
 * in Endless mode, capped at that maximum. Each CHARACTER_DEAD event from an opponent with NPC
 * data adds that opponent's rageProvide, again capped. Update eases a display value toward the
 * real one.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;
using ZendaRa;

public class PlayerRage : MonoBehaviour
{
    StageData stageData;

    List<string> battleTeamIdList;
    Dictionary<string, CharacterData> characterDataDictionary;

    /// <summary>
    /// 真实怒气值
    /// </summary>
    public float CurrentRealRage { get; private set; }
    /// <summary>
    /// 动态Lerp的怒气值
    /// </summary>
    public float CurrentLerpRage { get; private set; }

    /// <summary>
    /// 怒气上限
    /// </summary>
    public float RageMax { get; private set; }

    /// <summary>
    /// 当前被击败的角色
    /// </summary>
    private Character character;

    void OnEnable()
    {
        XJEventManager.Instance.AddListener("CHARACTER_DEAD", OnCharacterDead);
    }

    void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("CHARACTER_DEAD", OnCharacterDead);
    }

    void Start()
    {
        // The dictionary indexer throws if currentStageId has no stage entry.
        stageData = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[StrategyGameData.Instance.currentStageId];

        characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;

        GetRageMax();
    }

    void Update()
    {
        // Closes 20% of the remaining gap each frame: from 0 toward 100 the shown values are 20,
        // 36, 48.8. The easing speed therefore depends on frame rate.
        CurrentLerpRage = Mathf.Lerp(CurrentLerpRage, CurrentRealRage, 0.2f);
    }

    void GetRageMax()
    {
        float rageMax = 0;

        battleTeamIdList = StrategyGameData.Instance.fightCandidateConfig.FightCandidateList;

        for (int i = 0; i < battleTeamIdList.Count; i++)
        {
            // Example: candidates with RageConsume 100, 150 and 50 give a RageMax of 300. Every
            // candidate id must exist in the character dictionary.
            rageMax += characterDataDictionary[battleTeamIdList[i]].RageConsume;
        }

        RageMax = rageMax;

        //分别处理最大值最小值的问题
        if (stageData.initRage > rageMax)
        {
            // A stage start above the maximum is clamped before the mode is checked, so in that
            // case Endless mode's global value is not used.
            CurrentLerpRage = rageMax;
            CurrentRealRage = rageMax;
        }
        else
        {
            // Endless mode uses global entry 112 instead of the stage's initRage.
            if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
            {
                CurrentLerpRage = StrategyGameData.Instance.globalDataConfig.globalDataDictionary["112"].value;
                CurrentRealRage = CurrentLerpRage;
            }
            else
            {
                CurrentLerpRage = stageData.initRage;
                CurrentRealRage = stageData.initRage;
            }
            
            // Example: Endless with a global value of 500 and a max of 300 starts at 300.
            if (CurrentRealRage > rageMax)
            {
                CurrentLerpRage = rageMax;
                CurrentRealRage = rageMax;
            }
        }
    }


    private void OnCharacterDead(object sender, System.EventArgs e)
    {
        // The sender must be a Character, or this cast throws.
        character = (Character)sender;

        if (character.TeamType == TeamType.Opponent)
        {
            if (character.Extension.NPCData != null)
            {

                CurrentRealRage += character.Extension.NPCData.rageProvide;

            }
            // The cap is applied on every opponent death, including those without NPC data.
            if (CurrentRealRage > RageMax)
            {
                CurrentRealRage = RageMax;
            }
        }
    }

    /// <summary>
    /// Resets only the real value. The displayed value eases down over the following frames.
    /// </summary>
    public void ClearRage()
    {
        CurrentRealRage = 0;
    }
}
