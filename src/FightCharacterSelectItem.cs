/*
 * A pooled selection tile for one combat character. InitOnce caches the parts and routes the
 * button click, so it must run before Init. Init stores the id, status and callback, fills the
 * rage cost and portrait from the character config, and sets the mask and lock for the status.
 * RefreshStatus later changes only the status and its visuals. A click hands the tile itself to
 * the owner's callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
 
using DG.Tweening;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 出战角色筛选item
/// </summary>
public class FightCharacterSelectItem : PoolObject
{
    /// <summary>
    /// This is the last status given to Init or RefreshStatus, and the owner reads it through
    /// Status.
    /// </summary>
    FightCharacterSelectItemStatus status;

    public FightCharacterSelectItemStatus Status { get { return status; } }

    Transform maskTra;

    Transform checkTra;

    Button clickButton;

    string characterId;

    public string CharacterId { get { return characterId; } }

    Image playerImage;

    Text rageConsumeText;

    Transform lockImg;

    Action<FightCharacterSelectItem> callback;
    public override void InitOnce()
    {
        base.InitOnce();
        clickButton = gameObject.GetComponentInChildren<Button>();
        clickButton.onClick.AddListener(OnSelectedButtonClick);
        // Portrait, mask and check are found by child order under the first child, so reordering
        // the prefab hierarchy changes what these fields point to.
        playerImage = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        maskTra = transform.GetChild(0).GetChild(1);
        checkTra = transform.GetChild(0).GetChild(2);
        rageConsumeText = transform.Find("Image/Image/Text").GetComponent<Text>();
        lockImg = transform.Find("button_player/lock");
    }

    public void Init(string characterId, FightCharacterSelectItemStatus status, Action<FightCharacterSelectItem> callback)
    {
        this.status = status;
        
        this.characterId = characterId;

        this.callback = callback;
        int characterIndex = 0;       
        // The dictionary indexer throws KeyNotFoundException when characterId is not in the
        // config.
        rageConsumeText.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].RageConsume.ToString();
        // The portrait index is the character's position in characterDataList. For example, the
        // third entry uses playerSprites[2]. If the entry is absent, the index stays 0 and the
        // first sprite is shown.
        if (StrategyGameData.Instance.characterDataConfig.characterDataList.Contains(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId]))
        {
            characterIndex = StrategyGameData.Instance.characterDataConfig.characterDataList.IndexOf(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId]);
        }
        playerImage.sprite = WarriorGameData.Instance.UISpriteArray.playerSprites[characterIndex];
        switch (status)
        {
            case FightCharacterSelectItemStatus.Locked:

                maskTra.localScale = Vector3.one;

                lockImg.localScale = Vector3.one;

                // With raycastTarget off, the mask shows but does not intercept pointer events.
                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.UnSelected:

                maskTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.zero;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            // Selected leaves the mask's scale and raycast setting as they were and only hides the
            // lock.
            case FightCharacterSelectItemStatus.Selected:

                lockImg.localScale = Vector3.zero;

                break;
            case FightCharacterSelectItemStatus.Candidate:

                maskTra.localScale = Vector3.one;

                lockImg.localScale = Vector3.zero;

                // Only Candidate makes the mask catch raycasts.
                maskTra.GetComponent<Image>().raycastTarget = true;

                break;

            default:
                break;
        }
    }

    public void OnSelectedButtonClick()
    {
        // Requires Init to have supplied a non-null callback.
        callback(this);
    }

    /// <summary>
    /// 刷新此item的状态
    /// </summary>
    /// <param name="status"></param>
    public void RefreshStatus(FightCharacterSelectItemStatus status)
    {
        // This repeats Init's switch, except that Candidate changes nothing here. A tile refreshed
        // to Candidate keeps its previous mask state.
        this.status = status;
        switch (status)
        {
            case FightCharacterSelectItemStatus.Locked:

                maskTra.localScale = Vector3.one;

                lockImg.localScale = Vector3.one;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.UnSelected:

                maskTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.zero;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.Selected:

                lockImg.localScale = Vector3.zero;

                break;
            case FightCharacterSelectItemStatus.Candidate:


                break;

            default:
                break;
        }

    }

    /// <summary>
    /// This enum is nested, and FightCharacterSelectSkillItem declares its own enum with the same
    /// names, so values of the two types are not interchangeable.
    /// </summary>
    public enum FightCharacterSelectItemStatus
    {
        /// <summary>
        /// 锁定
        /// </summary>
        Locked,
        /// <summary>
        /// 未选
        /// </summary>
        UnSelected,
        /// <summary>
        /// 选择
        /// </summary>
        Selected,
        /// <summary>
        /// 候选
        /// </summary>
        Candidate
    }
}
