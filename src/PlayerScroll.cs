/*
 * Builds the character strip from a filtered copy of the config list, turns each left-button
 * release into a click by hit-testing 2D colliders under the pointer, and opens the upgrade or
 * unlock screen for the clicked item. PlayerScrollItem reads characterDataList by scroll index, so
 * Awake must fill it before any cell is shown. currentIndex keeps the last selection between
 * clicks, which lets a second click on a locked character be told apart from the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 主界面角色列表：列出主角和基地以外的角色。点击角色选中它（未解锁的显示解锁按钮），
/// 已解锁的打开升级界面，再次点击选中的未解锁角色打开解锁界面
/// </summary>
[RequireComponent(typeof(LoopScrollRect))]
public class PlayerScroll : MonoBehaviour
{
    [HideInInspector]
    public List<CharacterData> characterDataList;

    private Dictionary<string, CharacterData> characterDataDictionary;
    private Transform content;
    /// <summary>
    /// -1 means nothing is selected yet, so the first click can never count as a repeat.
    /// </summary>
    private int currentIndex = -1;

    void Awake()
    {
        characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
        // totalCount below comes from this filtered list, so scroll cell i always shows
        // characterDataList[i].
        characterDataList = StrategyGameData.Instance.characterDataConfig.characterDataList.FindAll(cd => cd.Id != "1000" && cd.Id != "998");
        LoopScrollRect loopScrollRect = GetComponent<LoopScrollRect>();
        loopScrollRect.totalCount = characterDataList.Count;
        content = loopScrollRect.content;
    }

    void Update()
    {
        if (!Input.GetMouseButtonUp(0) || HomeSceneMainMenuView.Instance.isStopRaycast)
        {
            return;
        }
        // Hit-testing uses the world point under the mouse rather than a UI raycast, and only the
        // first collider carrying a CharacterSelectItem is handled per release.
        foreach (Collider2D c2d in Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
        {
            CharacterSelectItem item = c2d.GetComponent<CharacterSelectItem>();
            if (item != null)
            {
                OnClickCharacter(item);
                return;
            }
        }
    }

    private void OnClickCharacter(CharacterSelectItem item)
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Read before currentIndex is overwritten below.
        bool isCurrent = item.ItemIndex == currentIndex;
        foreach (CharacterSelectItem csi in content.GetComponentsInChildren<CharacterSelectItem>())
        {
            // Every item gets both the previous and the new index.
            csi.HideOtherCharacterUi(currentIndex);
            csi.DisplayCurrentCharacterUi(item.ItemIndex);
        }
        currentIndex = item.ItemIndex;
        // An unlocked character opens the upgrade screen on every click. A locked one needs a
        // second click on the same item, because the first click only selects it.
        if (characterDataDictionary[item.CharacterId].Unlock)
        {
            ContextManager.Instance.Push(new UpgradePlayerContext(item, OnCharacterUpgrade));
        }
        else if (isCurrent)
        {
            ContextManager.Instance.Push(new UnlockPlayerContext(item));
        }
    }

    private void OnCharacterUpgrade(CharacterSelectItem item)
    {
        item.AddPlayerLevel(characterDataDictionary[item.CharacterId].Level);
    }
}
