/*
 * Drives one entry in a character or player selection row. Each entry holds its index, sort id and
 * character id; Character entries also hold unlock panels, a level label and Spine skeletons. Init
 * must be called first, because Start and every UI method rely on the id, type and cached
 * references it sets. The owner calls DisplayCurrentCharacterUi or HideOtherCharacterUi with a
 * focused index, and each entry acts only if that index equals its own. Buying through any unlock
 * button runs UnlockPlayer, which marks the character unlocked in the shared data and plays an
 * effect. It then switches the skeletons to idle, shows the level and posts an UNLOCK_REDPOINT
 * notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using ZendaRa;
using StrategyGameKit = ZendaRa.StrategyGameKit;

public class CharacterSelectItem : MonoBehaviour
{
    public SelectItemType itemType;
    int itemIndex;
    string characterId;

    /// <summary>
    /// Public but hidden from the Inspector; both are set by Init.
    /// </summary>
    [HideInInspector] public int sortId;
    [HideInInspector] public bool isUnlock;

    //解锁按钮控制
    ButtonCoin goldUnlockbtn;
    GameObject goldUnlockObj;
    ButtonAds adsUnlockbtn;
    GameObject adsUnlockObj;
    ButtonDiamond diamondUnlockbtn;
    GameObject diamondUnlockObj;

    //等级和花费文字
    Text levelText;
    Text goldCost;
    Text adsCost;
    Text diamondCost;
    Text goldUnlockText;
    Text adsUnlockText;
    Text diamondUnlockText;

    //解锁特效和动画播放长度
    float ParticleSystemTime;

    //属性
    public int ItemIndex
    {
        get { return itemIndex; }
        set { itemIndex = value; }
    }

    public string CharacterId
    {
        get { return characterId; }
    }

    /// <summary>
    /// characterId and isUnlock default to empty and false. They matter only for Character items,
    /// whose id must be a key in characterDataDictionary.
    /// </summary>
    public void Init(SelectItemType itemType, int index, int sortId, string characterId = "", bool isUnlock = false)
    {
        this.itemType = itemType;
        this.itemIndex = index;
        this.sortId = sortId;
        this.characterId = characterId;
        this.isUnlock = isUnlock;

        //	材料类不需要初始化进行UI读写
        if (itemType == SelectItemType.Character)
        {
            // Only Character items cache these references; for other item types the fields stay
            // null.
            goldUnlockbtn = transform.Find("Canvas/goldunlock/goldunlock").GetComponent<ButtonCoin>();
            adsUnlockbtn = transform.Find("Canvas/adsunlock/adsunlock").GetComponent<ButtonAds>();
            diamondUnlockbtn = transform.Find("Canvas/diamondunlock/diamondunlock").GetComponent<ButtonDiamond>();
            goldUnlockObj = transform.Find("Canvas/goldunlock").gameObject;
            adsUnlockObj = transform.Find("Canvas/adsunlock").gameObject;
            diamondUnlockObj = transform.Find("Canvas/diamondunlock").gameObject;
            levelText = transform.Find("Canvas/Image/level").GetComponent<Text>();
            goldCost = transform.Find("Canvas/goldunlock/coinText").GetComponent<Text>();
            adsCost = transform.Find("Canvas/adsunlock/coinText").GetComponent<Text>();
            diamondCost = transform.Find("Canvas/diamondunlock/coinText").GetComponent<Text>();
            goldUnlockText = transform.Find("Canvas/goldunlock/goldunlock/Text").GetComponent<Text>();
            adsUnlockText = transform.Find("Canvas/adsunlock/adsunlock/Text").GetComponent<Text>();
            diamondUnlockText = transform.Find("Canvas/diamondunlock/diamondunlock/Text").GetComponent<Text>();
            //解锁按钮初始化（本地化文字）
            goldUnlockText.text = LTLocalization.GetText("1015");
            adsUnlockText.text = LTLocalization.GetText("1015");
            diamondUnlockText.text = LTLocalization.GetText("1015");
            //等级处理
            if (isUnlock)
            {
                levelText.gameObject.SetActive(true);
                // The label shows the stored Level plus one, so Level 0 shows LV:1; AddPlayerLevel
                // uses the same rule.
                int level =
                    StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[
                            characterId]
                        .Level + 1;
                levelText.text = "LV:" + level;
            }

            // Each button gets the character's cost object with UnlockPlayer as its callback, even
            // when the character is already unlocked.
            goldUnlockbtn.Init(
                StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId]
                    .zendaRaObject, UnlockPlayer);
            adsUnlockbtn.Init(
                StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId]
                    .zendaRaObject, UnlockPlayer);
            diamondUnlockbtn.Init(
                StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId]
                    .zendaRaObject, UnlockPlayer);
        }
    }

    public void Start()
    {
        if (itemType == SelectItemType.Character)
        {
            //游戏开始禁用之前的碰撞体，避免碰撞体只有1高度范围无法被展示（这里未加层级遮挡判断）
            Collider2D _collider2D = gameObject.GetComponentInChildren<Collider2D>();
            _collider2D.enabled = false;
            BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
            // Ids 105 and 117 get a taller box: height 2.7 with offset 1.4 spans local y 0.05 to
            // 2.75. The default height 2 with offset 1 spans 0 to 2.
            if (characterId == "105" || characterId == "117")
            {
                boxCollider2D.size = new Vector2(1, 2.7f);
                boxCollider2D.offset = new Vector2(0, 1.40f);
            }
            else
            {
                boxCollider2D.size = new Vector2(1, 2f);
                boxCollider2D.offset = new Vector2(0, 1f);
            }
        }
        else
        if (itemType == SelectItemType.Player)
        {
            // Player items add the same default box without disabling any existing collider.
            BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
            boxCollider2D.size = new Vector2(1, 2f);
            boxCollider2D.offset = new Vector2(0, 1f);
        }
    }

    /// <summary>
    /// 动画停止倒计时
    /// </summary>
    /// <returns></returns>
    public IEnumerator CountAnimationStop(float time)
    {
        // Must be run through StartCoroutine. Skeletons are collected before the wait, so ones
        // added afterwards are not affected.
        SkeletonAnimation[] skeletonAnimation = transform.Find("Skeleton").GetComponentsInChildren<SkeletonAnimation>();
        yield return Yielders.GetWaitForSeconds(time);
        for (int i = 0; i < skeletonAnimation.Length; i++)
        {
            skeletonAnimation[i].loop = false;
            skeletonAnimation[i].AnimationName = "IDLE1";
        }

        // The wait uses the length of the first skeleton's track-0 animation, now IDLE1. All
        // skeletons therefore return to looping IDLE0 together after one IDLE1 pass.
        yield return Yielders.GetWaitForSeconds(skeletonAnimation[0].state.GetCurrent(0).Animation.Duration);
        for (int i = 0; i < skeletonAnimation.Length; i++)
        {
            skeletonAnimation[i].loop = true;
            skeletonAnimation[i].AnimationName = "IDLE0";
        }
    }
    /// <summary>
    /// 展示当前角色按钮
    /// </summary>
    public void DisplayCurrentCharacterUi(int index)
    {
        // Acts only for the focused index and only while the character is still locked; unlocked
        // characters leave their panels as they are.
        if (itemIndex == index && !StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].Unlock)
        {
            // Each currency follows the same rule. A cost of -1 hides its panel; otherwise the
            // panel is shown and its texts turn red when the balance is below the cost, green when
            // equal or higher. For example, 50 gold against a cost of 100 is red, and 100 gold is
            // green.
            if (StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.goldNeed == -1)
            {
                goldUnlockObj.gameObject.SetActive(false);
            }
            else
            {
                goldUnlockObj.gameObject.SetActive(true);
                if (StrategyGameKit.StrategyGameData.Instance.profile.Gold < StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.goldNeed)
                {
                    goldUnlockText.color = Color.red;
                    goldCost.color = Color.red;
                }
                else
                {
                    goldUnlockText.color = Color.green;
                    goldCost.color = Color.green;
                }
            }

            if (StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.adsNeed == -1)
            {
                adsUnlockObj.gameObject.SetActive(false);
            }
            else
            {
                adsUnlockObj.gameObject.SetActive(true);
                if (StrategyGameKit.StrategyGameData.Instance.profile.AdsCount < StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.adsNeed)
                {
                    adsUnlockText.color = Color.red;
                    adsCost.color = Color.red;
                }
                else
                {
                    adsUnlockText.color = Color.green;
                    adsCost.color = Color.green;
                }
            }

            if (StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.diamondNeed == -1)
            {
                diamondUnlockObj.gameObject.SetActive(false);
            }
            else
            {
                diamondUnlockObj.gameObject.SetActive(true);
                if (StrategyGameKit.StrategyGameData.Instance.profile.Diamond < StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].zendaRaObject.diamondNeed)
                {
                    diamondUnlockText.color = Color.red;
                    diamondCost.color = Color.red;
                }
                else
                {
                    diamondUnlockText.color = Color.green;
                    diamondCost.color = Color.green;
                }
            }
        }
    }

    /// <summary>
    /// Hides all three unlock panels, but only on the item whose index equals the argument;
    /// UnlockEffectAndAnimation passes the item's own index.
    /// </summary>
    public void HideOtherCharacterUi(int index)
    {
        if (itemIndex == index)
        {
            goldUnlockObj.gameObject.SetActive(false);
            adsUnlockObj.gameObject.SetActive(false);
            diamondUnlockObj.gameObject.SetActive(false);
        }
    }

    //解锁回调函数
    private void UnlockPlayer()
    {
        // Writes to the shared character data first, so later lookups such as
        // DisplayCurrentCharacterUi treat the character as unlocked.
        StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].Unlock = true;
        isUnlock = true;
        UnlockEffectAndAnimation();
    }

    /// <summary>
    /// 生成解锁动画特效
    /// </summary>
    public void UnlockEffectAndAnimation()
    {
        if (itemType == SelectItemType.Character)
        {
            // The effect must be generated before the coroutine starts. The coroutine runs up to
            // its first yield immediately and reads ParticleSystemTime there, so reversing the
            // order would wait the previous value, or 0 the first time.
            GenerateUnlockEffect();
            StartCoroutine(PlayUnlockAnimation());
            HideOtherCharacterUi(itemIndex);
        }
    }

    /// <summary>
    /// 生成解锁特效
    /// </summary>
    private void GenerateUnlockEffect()
    {
        // The effect is spawned slightly below the item, and its ParticleSystem's main duration
        // sets how long the unlock animation waits.
        GameObject unlockEffect = Singleton<ParticleManager>.Instance.PlayEffect("Unlock", transform.position + new Vector3(0, -0.15f, 0), null, 1, false);
        ParticleSystemTime = unlockEffect.GetComponent<ParticleSystem>().main.duration;
    }

    /// <summary>
    /// 播放解锁动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayUnlockAnimation()
    {
        SkeletonAnimation[] skeletonAnimation = transform.Find("Skeleton").GetComponentsInChildren<SkeletonAnimation>();
        //解锁特效播放时间
        yield return Yielders.GetWaitForSeconds(ParticleSystemTime);
        for (int i = 0; i < skeletonAnimation.Length; i++)
        {
            skeletonAnimation[i].loop = true;
            skeletonAnimation[i].AnimationName = "IDLE0";
        }
        // Init only activates this label for items already unlocked, so it is turned on here.
        levelText.gameObject.SetActive(true);
        AddPlayerLevel(StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[characterId].Level);
        // Posted with this item as sender and empty arguments once the skeletons have switched to
        // IDLE0.
        Singleton<XJEventManager>.Instance.PostNotification("UNLOCK_REDPOINT", this, EventArgs.Empty);
    }

    /// <summary>
    /// 解锁后显示等级提升
    /// </summary>
    public void AddPlayerLevel(int level)
    {
        // Adds one for display, so level 2 shows LV:3.
        int currentLevel = level + 1;
        levelText.text = "LV:" + currentLevel;
    }
}
