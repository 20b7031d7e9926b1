/*
 * OnEnter fills the character and magic lists from pooled items, sets up the paid slots and places
 * the saved team. OnResume only refreshes the slots, and OnExit destroys the whole view, so every
 * enter builds it again. A character click copies the saved list, changes the copy, assigns it
 * back whole and redraws the team. Magic clicks save their list the same way but only update the
 * clicked item. Both limits are a free count plus a PlayerPrefs counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using CharacterStatus = FightCharacterSelectItem.FightCharacterSelectItemStatus;
using SkillStatus = FightCharacterSelectSkillItem.FightCharacterSelectItemStatus;

/// <summary>
/// 布阵界面：上方是出战角色格和魔法格（前几格免费，其余按 embattleUnlockConfig 逐格解锁），
/// 下方列出角色和主角的魔法。点击已解锁的角色放进下一个空格，点击格中的角色将其移出；
/// 点击已解锁的魔法选上或取消。阵容由 fightCandidateConfig 保存
/// </summary>
public class FightCharacterSelectView : BaseView
{
    // 免费格数，其后的格子是 FightCharacterSelectSlot
    private const int FreeCharacterSlotCount = 4;
    private const int FreeMagicSlotCount = 1;
    private const string CharacterItemPath = "Prefab/HomeScene/FightCharacterSelectItem";
    private const string SkillItemPath = "Prefab/HomeScene/FightCharacterSelectSkillItem";

    private Button closeBtn;
    private Transform characterSlotRoot;
    private Transform magicSlotRoot;
    private Transform characterContent;
    private Transform magicContent;

    private FightCandidateConfig fightCandidateConfig;
    /// <summary>
    /// These are the items shown in the slots, in the same order as FightCandidateList, so an
    /// item's index is its team position.
    /// </summary>
    private List<FightCharacterSelectItem> teamItems = new List<FightCharacterSelectItem>();

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        closeBtn = transform.Find("Button_close").GetComponent<Button>();
        characterSlotRoot = transform.Find("team");
        magicSlotRoot = transform.Find("magic");
        characterContent = transform.Find("characters");
        magicContent = transform.Find("magics");
        closeBtn.onClick.AddListener(OnClickClose);
        fightCandidateConfig = StrategyGameData.Instance.fightCandidateConfig;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        // Lists come first, then slots, then the team, because RefreshTeam parents team items
        // under slot children.
        CreateItems();
        RefreshSlots();
        RefreshTeam();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The view is destroyed instead of hidden, so no item created here carries over to the
        // next enter.
        Destroy(gameObject);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // 从解锁界面回来，可能多了一格
        RefreshSlots();
    }

    private void CreateItems()
    {
        foreach (CharacterData cd in StrategyGameData.Instance.characterDataConfig.characterDataList)
        {
            // "1000" and "998" are left out of the list; "1000" is read below for the magic ids in
            // its attackId_2.
            if (cd.Id == "1000" || cd.Id == "998")
            {
                continue;
            }
            FightCharacterSelectItem item = GetItem<FightCharacterSelectItem>(CharacterItemPath, characterContent, cd.Id);
            // An unlocked character starts UnSelected even if it is already in the team;
            // membership is shown only by the copies RefreshTeam places in the slots.
            item.Init(cd.Id, cd.Unlock ? CharacterStatus.UnSelected : CharacterStatus.Locked, OnClickCharacter);
        }
        // attackId_2 is split on '|', so "201|202" would give two magic items.
        foreach (string skillId in StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].attackId_2.Split('|'))
        {
            SkillStatus status = SkillStatus.Locked;
            if (StrategyGameData.Instance.attackDataConfig.attackDataDictionary[skillId].Unlock)
            {
                // A magic stays Locked unless its attack data is unlocked, and it is Selected only
                // if the saved magic list holds its id.
                status = fightCandidateConfig.FightMagiCandidateList.Contains(skillId) ? SkillStatus.Selected : SkillStatus.UnSelected;
            }
            FightCharacterSelectSkillItem item = GetItem<FightCharacterSelectSkillItem>(SkillItemPath, magicContent, skillId);
            item.InitMagic(skillId, status, OnClickMagic);
        }
    }

    private T GetItem<T>(string path, Transform parent, string id) where T : PoolObject
    {
        GameObject go = ResourceManager.Instance.GetObjectFromPool(path, true, 1, typeof(T));
        // Each pooled item is renamed to its id.
        go.name = id;
        // Passing false keeps the item's local layout relative to the new parent instead of its
        // world position.
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>();
    }

    private void RefreshSlots()
    {
        for (int i = FreeCharacterSlotCount; i < characterSlotRoot.childCount; i++)
        {
            // Slot indices count from the first paid slot: child 4 gets 0 and child 5 gets 1.
            characterSlotRoot.GetChild(i).GetComponent<FightCharacterSelectSlot>().Initialize(FightCombatSlotType.Character, i - FreeCharacterSlotCount);
        }
        for (int i = FreeMagicSlotCount; i < magicSlotRoot.childCount; i++)
        {
            magicSlotRoot.GetChild(i).GetComponent<FightCharacterSelectSlot>().Initialize(FightCombatSlotType.Magic, i - FreeMagicSlotCount);
        }
    }

    /// <summary>
    /// 按阵容顺序把角色放进格子
    /// </summary>
    private void RefreshTeam()
    {
        foreach (FightCharacterSelectItem item in teamItems)
        {
            // All team items go back to the pool first, so each refresh rebuilds the slots from
            // the saved list alone.
            ResourceManager.Instance.ReturnObjectToPool(item.gameObject);
        }
        teamItems.Clear();
        List<string> team = fightCandidateConfig.FightCandidateList;
        for (int i = 0; i < team.Count; i++)
        {
            // Team member i is placed under slot child i.
            FightCharacterSelectItem item = GetItem<FightCharacterSelectItem>(CharacterItemPath, characterSlotRoot.GetChild(i), team[i]);
            item.Init(team[i], CharacterStatus.Selected, OnClickTeamCharacter);
            teamItems.Add(item);
        }
    }

    private void OnClickCharacter(FightCharacterSelectItem item)
    {
        AudioManager.Instance.PlayTone("UI_Click");
        List<string> team = fightCandidateConfig.FightCandidateList;
        // The limit is 4 plus the saved counter; with a counter of 2, up to 6 characters fit, and
        // clicks beyond that, or on locked characters, do nothing.
        if (item.Status == CharacterStatus.Locked || team.Count >= FreeCharacterSlotCount + PlayerPrefs.GetInt("CurrentCombatCharacterSlotId"))
        {
            return;
        }
        // 给属性整个赋值才会保存
        fightCandidateConfig.FightCandidateList = new List<string>(team) { item.CharacterId };
        RefreshTeam();
    }

    private void OnClickTeamCharacter(FightCharacterSelectItem item)
    {
        AudioManager.Instance.PlayTone("UI_Click");
        List<string> team = new List<string>(fightCandidateConfig.FightCandidateList);
        // The clicked item's index in teamItems equals its position in the saved list, because
        // both are built in the same order.
        team.RemoveAt(teamItems.IndexOf(item));
        fightCandidateConfig.FightCandidateList = team;
        RefreshTeam();
    }

    private void OnClickMagic(FightCharacterSelectSkillItem item)
    {
        AudioManager.Instance.PlayTone("UI_Click");
        List<string> magics = new List<string>(fightCandidateConfig.FightMagiCandidateList);
        // A Selected magic is removed. An UnSelected one is added only while the list is below 1
        // plus the saved counter, so with a counter of 0 a second choice does nothing until the
        // first is deselected. Locked items and clicks at the limit return without saving.
        if (item.Status == SkillStatus.Selected)
        {
            magics.Remove(item.SkillId);
            item.RefreshStatus(SkillStatus.UnSelected);
        }
        else if (item.Status == SkillStatus.UnSelected && magics.Count < FreeMagicSlotCount + PlayerPrefs.GetInt("CurrentCombatMagicSlotId"))
        {
            magics.Add(item.SkillId);
            item.RefreshStatus(SkillStatus.Selected);
        }
        else
        {
            return;
        }
        // The whole list is assigned, as in OnClickCharacter, and the team slots are not redrawn
        // for magic.
        fightCandidateConfig.FightMagiCandidateList = magics;
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }
}
