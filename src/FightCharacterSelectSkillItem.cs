/*
 * A pooled selection tile for one magic skill. It works like the character tile but also shows a
 * check mark and a level. InitOnce caches the parts by child order and path and wires the click.
 * InitMagic then fills the cooldown, level and icon from the attack config and applies the status
 * visuals. RefreshStatus reapplies the visuals for a new status. A click passes the tile to the
 * callback that InitMagic stored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
 
using DG.Tweening;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FightCharacterSelectSkillItem : PoolObject
{
    /// <summary>
    /// Set by InitMagic or RefreshStatus and exposed through Status.
    /// </summary>
    FightCharacterSelectItemStatus status;

    public FightCharacterSelectItemStatus Status { get { return status; } }

    Transform maskTra;

    Transform checkTra;

    Button clickButton;

    Image skillImage;

    Text cdText;
    Text levelText;

    Transform lockImg;

    string skillId;

    public string SkillId { get { return skillId; } }

    Action<FightCharacterSelectSkillItem> callback;
    public override void InitOnce()
    {
        base.InitOnce();
        clickButton = gameObject.GetComponentInChildren<Button>();
        clickButton.onClick.AddListener(OnSelectedButtonClick);
        // Icon, mask and check are located by child index under the first child, so the prefab's
        // child order must stay fixed.
        skillImage = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        maskTra = transform.GetChild(0).GetChild(1);
        checkTra = transform.GetChild(0).GetChild(2);
        cdText = transform.Find("Image/Image/Text").GetComponent<Text>();
        levelText = transform.Find("Image/Image/level").GetComponent<Text>();
        lockImg = transform.Find("button_player/lock");
    }
    /// <summary>
    /// 初始化魔法
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="status"></param>
    /// <param name="callback"></param>
    public void InitMagic(string skillId, FightCharacterSelectItemStatus status, Action<FightCharacterSelectSkillItem> callback)
    {
        this.status = status;
        this.skillId = skillId;

        this.callback = callback;
        int attackIndex = 0;
 
        // CDMax is shown as stored. The dictionary indexer throws KeyNotFoundException if skillId
        // is missing.
        cdText.text = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[skillId].CDMax.ToString();
        // Level is stored zero-based and displayed one-based, so Level 0 shows "LV. 1".
        levelText.text = "LV. " + (StrategyGameData.Instance.attackDataConfig.attackDataDictionary[skillId].Level+1);
        // attackIndex is the skill's position in attackDataList, and it stays 0 when the entry is
        // absent.
        if (StrategyGameData.Instance.attackDataConfig.attackDataList.Contains(StrategyGameData.Instance.attackDataConfig.attackDataDictionary[skillId]))
        {
            attackIndex = StrategyGameData.Instance.attackDataConfig.attackDataList.IndexOf(StrategyGameData.Instance.attackDataConfig.attackDataDictionary[skillId]);
        }
        // Icons are offset by 5 from the list position. For example, position 7 uses
        // skillIcons[2]. Only skills at position 5 or later produce a non-negative index.
        skillImage.sprite = WarriorGameData.Instance.UISpriteArray.skillIcons[attackIndex - 5];
 

        switch (status)
        {
            case FightCharacterSelectItemStatus.Locked:

                maskTra.localScale = Vector3.one;

                // Locked hides the check but leaves its raycast setting unchanged.
                checkTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.one;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.UnSelected:

                checkTra.localScale = Vector3.zero;

                maskTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.zero;

                // UnSelected turns raycasts off on both check and mask, so neither intercepts
                // pointer events.
                checkTra.GetComponent<Image>().raycastTarget = false;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            // Selected and Candidate look identical here: the mask is shown, the check is at 70%
            // scale, and both catch raycasts.
            case FightCharacterSelectItemStatus.Selected:

                maskTra.localScale = Vector3.one;

                checkTra.localScale = Vector3.one * 0.7f;

                lockImg.localScale = Vector3.zero;

                checkTra.GetComponent<Image>().raycastTarget = true;

                maskTra.GetComponent<Image>().raycastTarget = true;

                break;
            case FightCharacterSelectItemStatus.Candidate:

                maskTra.localScale = Vector3.one;

                checkTra.localScale = Vector3.one * 0.7f;

                lockImg.localScale = Vector3.zero;

                checkTra.GetComponent<Image>().raycastTarget = true;

                maskTra.GetComponent<Image>().raycastTarget = true;

                break;

            default:
                break;
        }
    }

    public void OnSelectedButtonClick()
    {
        // Requires InitMagic to have stored a non-null callback.
        callback(this);
    }

    /// <summary>
    /// 刷新此item的状态
    /// </summary>
    /// <param name="status"></param>
    public void RefreshStatus(FightCharacterSelectItemStatus status)
    {
        // This matches InitMagic except that Candidate changes nothing, so refreshing to Candidate
        // keeps the previous visuals.
        this.status = status;
        switch (status)
        {
            case FightCharacterSelectItemStatus.Locked:

                maskTra.localScale = Vector3.one;

                checkTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.one;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.UnSelected:

                checkTra.localScale = Vector3.zero;

                maskTra.localScale = Vector3.zero;

                lockImg.localScale = Vector3.zero;

                checkTra.GetComponent<Image>().raycastTarget = false;

                maskTra.GetComponent<Image>().raycastTarget = false;

                break;
            case FightCharacterSelectItemStatus.Selected:

                checkTra.localScale = Vector3.one * 0.7f;

                maskTra.localScale = Vector3.one;

                lockImg.localScale = Vector3.zero;

                checkTra.GetComponent<Image>().raycastTarget = true;

                maskTra.GetComponent<Image>().raycastTarget = true;

                break;
            case FightCharacterSelectItemStatus.Candidate:


                break;

            default:
                break;
        }

    }

    /// <summary>
    /// This enum is separate from FightCharacterSelectItem's enum of the same name and members.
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
