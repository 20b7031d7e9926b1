/*
 * Drives the home scene's main menu. InitOnce looks up child widgets by path, caches the equipped
 * ids and the config dictionaries, then wires each button to push a context onto ContextManager.
 * OnEnter may push a further view chosen by HomeSceneManager.enterHomeSceneMode, then fills the
 * level, experience bar and stat texts and decides whether the ads reward panel shows. Pause and
 * resume bracket the views pushed on top: pause sets isStopRaycast and hides the red point, and
 * resume rereads the equipped ids and refreshes the same panels. While the view is enabled, two
 * XJEventManager events hide the sign-in button and show the red point.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class HomeSceneMainMenuView : BaseView
{
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null before the view wakes and after it
    /// is destroyed; a second instance would overwrite it.
    /// </summary>
    public static HomeSceneMainMenuView Instance;

    private List<CharacterData> characterDataList;

    private Button settingBtn;
    private Button diamond1Btn;
    private Button signinBtn;
    private Button playBtn;
    private Button acitivityBtn;
    private Button firstPurchaseBtn;
    private Button fightCharacterSelectBtn;
    private Button adsRewardBtn;
    private Button playerInfoBtn;

    /// <summary>
    /// Equipped ids, reread from the profile in OnResume; they key weaponDataDictionary and
    /// equipDataDictionary in RefreshplayerInfo, so an id missing from those dictionaries throws
    /// there.
    /// </summary>
    private string currentWeaponId;
    private string currentEquipId;

    /// <summary>
    /// Ids as they stood when Init ran; OnResume compares the weapon one against the current id.
    /// </summary>
    private string originalWeaponId;
    private string originalEquipId;

    private GameObject playerModel;
    /// <summary>
    /// Red point on the embattle button, shown by the UNLOCK_REDPOINT event and hidden whenever
    /// another view pauses this one.
    /// </summary>
    private GameObject redPointObj;

    private Text diamond1Text;
    private Text playText;
    private Text acitivityText;
    private Text fightCharacterSelectText;
    private Text settingText;
    private Text signinText;
    private Text firstBuyText;

    private GameObject diamond1Img;
    private GameObject playImg;
    private GameObject acitivityImg;
    private GameObject fightCharacterSelectImg;
    private GameObject settingImg;
    private GameObject signinImg;
    private GameObject firstBuyImg;

    private Image expImg;
    private Text expText;
    private Text levelText;
    private Text attackText;
    private Text defenceText;
    private Text hpText;

    /// <summary>
    /// True while another context sits on top of this view: OnPause sets it, and OnEnter and
    /// OnResume clear it.
    /// </summary>
    [HideInInspector]
    public bool isStopRaycast = false;
    private SpriteRenderer Tower;

    private Sprite[] playerEquipSpriteArray;

    private Dictionary<string, CharacterData> characterDataDictionary;
    private Dictionary<string, PlayerUpgradeData> playerUpgradeDictionary;
    private Dictionary<string, WeaponData> weaponDataDictionary;
    private Dictionary<string, EquipData> equipDataDictionary;
    private List<PlayerUpgradeData> upgradeList;

    /// <summary>
    /// Listeners exist only while the object is enabled; OnDisable removes the same pair, so a
    /// disabled view gets no callbacks.
    /// </summary>
    private void OnEnable()
    {
        XJEventManager.Instance.AddListener("DAILYGIFT_END", OnDaliyGiftEnd);
        XJEventManager.Instance.AddListener("UNLOCK_REDPOINT", OnUnlockCharacterDisplayRedPoint);
    }

    private void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("DAILYGIFT_END", OnDaliyGiftEnd);
        XJEventManager.Instance.RemoveListener("UNLOCK_REDPOINT", OnUnlockCharacterDisplayRedPoint);
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Init must run before Register, because Register adds listeners to the buttons that Init
    /// looks up; reversing them would throw a null reference.
    /// </summary>
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        Init();
        Register();
    }

    private void Init()
    {
        // Every path must exist under this transform; a missing child makes Find return null and
        // the GetComponent call throw.
        playerInfoBtn = transform.Find("playerInfo/icon").GetComponent<Button>();
        expImg = transform.Find("playerInfo/exp/expup").GetComponent<Image>();
        expText = transform.Find("playerInfo/exp/Text").GetComponent<Text>();
        levelText = transform.Find("playerInfo/icon/level").GetComponent<Text>();
        attackText = transform.Find("playerInfo/attacktext").GetComponent<Text>();
        defenceText = transform.Find("playerInfo/defencetext").GetComponent<Text>();
        hpText = transform.Find("playerInfo/hptext").GetComponent<Text>();
        adsRewardBtn = transform.Find("adsReward/Button").GetComponent<Button>();
        settingBtn = transform.Find("btn_setting").GetComponent<Button>();
        diamond1Btn = transform.Find("shop").GetComponent<Button>();
        signinBtn = transform.Find("signin").GetComponent<Button>();
        playBtn = transform.Find("play").GetComponent<Button>();
        firstPurchaseBtn = transform.Find("FirstBuy").GetComponent<Button>();
        acitivityBtn = transform.Find("activity").GetComponent<Button>();
        fightCharacterSelectBtn = transform.Find("embattle").GetComponent<Button>();
        diamond1Text = transform.Find("shop/Text").GetComponent<Text>();
        playText = transform.Find("play/Text").GetComponent<Text>();
        acitivityText = transform.Find("activity/Text").GetComponent<Text>();
        fightCharacterSelectText = transform.Find("embattle/Text").GetComponent<Text>();
        settingText = transform.Find("btn_setting/Text").GetComponent<Text>();
        signinText = transform.Find("signin/Text").GetComponent<Text>();
        firstBuyText = transform.Find("FirstBuy/Text").GetComponent<Text>();
        diamond1Img = transform.Find("shop/Image").gameObject;
        playImg = transform.Find("play/Image").gameObject;
        acitivityImg = transform.Find("activity/Image").gameObject;
        fightCharacterSelectImg = transform.Find("embattle/Image").gameObject;
        redPointObj = transform.Find("embattle/redpoint").gameObject;
        settingImg = transform.Find("btn_setting/Image").gameObject;
        signinImg = transform.Find("signin/Image").gameObject;
        firstBuyImg = transform.Find("FirstBuy/Image").gameObject;
        // Both copies start equal, so OnResume's comparison differs only after the profile's
        // weapon changes.
        currentWeaponId = StrategyGameData.Instance.profile.WeaponId;
        currentEquipId = StrategyGameData.Instance.profile.EquipId;
        originalWeaponId = currentWeaponId;
        originalEquipId = currentEquipId;
        characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
        playerUpgradeDictionary = StrategyGameData.Instance.characterDataConfig.playerUpgradeDictionary;
        weaponDataDictionary = StrategyGameData.Instance.weaponConfig.weaponDataDictionary;
        equipDataDictionary = StrategyGameData.Instance.equipConfig.equipDataDictionary;
        upgradeList = StrategyGameData.Instance.characterDataConfig. playerUpgradeList;
        playerEquipSpriteArray = WarriorGameData.Instance.UISpriteArray.EquipSprites;
        // Requires the equip id to end in a digit, otherwise int.Parse throws; the next line
        // likewise throws KeyNotFoundException if the id is not in equipDataDictionary.
        int num = int.Parse(currentEquipId.Substring(currentEquipId.Length - 1));
        string str = equipDataDictionary[currentEquipId].equipSpriteName;
        // The sign-in button hides only when the stored value is exactly 1, while the
        // first-purchase button hides as soon as its key exists, whatever its value.
        if (PlayerPrefs.HasKey("dailygiftend") && PlayerPrefs.GetInt("dailygiftend") == 1)
        {
            signinBtn.gameObject.SetActive(false);
        }
        if (PlayerPrefs.HasKey(KeyCenter.FIRST_PURCHASE_IS_OVER))
        {
            firstPurchaseBtn.gameObject.SetActive(false);
        }
        // Posted last, after every lookup above has succeeded.
        XJEventManager.Instance.PostNotification("RESOURCES_LOAD_OVER", this, EventArgs.Empty);
    }

    private void Register()
    {
        settingBtn.onClick.AddListener(OnClickSetting);
        diamond1Btn.onClick.AddListener(OnClickDiamond);
        signinBtn.onClick.AddListener(OnClickSignin);
        playBtn.onClick.AddListener(OnClickPlay);
        acitivityBtn.onClick.AddListener(OnClickGold);
        firstPurchaseBtn.onClick.AddListener(OnClickFirstPurchase);
        fightCharacterSelectBtn.onClick.AddListener(OnClickFightCharacterSelect);
        adsRewardBtn.onClick.AddListener(OnClickAdsReward);
        playerInfoBtn.onClick.AddListener(OnClickPlayerInfo);
    }

    /// <summary>
    /// Each click handler plays the same click tone and pushes a new context, so the pushed view
    /// pauses this one and the way back runs through OnResume.
    /// </summary>
    private void OnClickSetting()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new SettingContext());
    }

    private void OnClickDiamond()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new BuyCoinContext());
    }

    /// <summary>
    /// Wired to the activity button in Register, not to a gold button.
    /// </summary>
    private void OnClickGold()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new AcitivityContext());
    }

    private void OnClickSignin()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new SignContext());
    }

    /// <summary>
    /// 剧情模式
    /// </summary>
    private void OnClickPlay()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new ChooseContext());
    }

    /// <summary>
    /// 首次购买
    /// </summary>
    private void OnClickFirstPurchase()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new FirstPurchaseContext());
    }

    private void OnClickFightCharacterSelect()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new FightCharacterSelectContext());
    }

    /// <summary>
    /// 免广告
    /// </summary>
    private void OnClickAdsReward()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new AdsRewardContext());
    }

    /// <summary>
    /// 角色详情
    /// </summary>
    private void OnClickPlayerInfo()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new PlayerInformationContext());
    }


    /// <summary>
    /// 免广告奖励
    /// </summary>
    private void AdsReward()
    {
        int timeStamp = TimeManager.Instance.TimeStamp;
        int value = (int)StrategyGameData.Instance.globalDataConfig.globalDataDictionary["116"].value;

        // Shows the ads reward panel (the button's parent) once at least the global value keyed
        // "116" has passed since the stamp stored under "stampKey". For example, stored 1000, now
        // 1600 and value 500 give 600 >= 500, so it shows. With no stored key the panel keeps
        // whatever active state it already has.
        if (PlayerPrefs.HasKey("stampKey"))
        {
            if (timeStamp - PlayerPrefs.GetInt("stampKey") >= value)
            {
                adsRewardBtn.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                adsRewardBtn.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 评价弹窗（签到满四天后，且未勾选不再提示）
    /// </summary>
    private void RateUs()
    {
        // ZendaRaFramework decides whether the popup is allowed; this method only pushes
        // RateUsContext when it is.
        if (ZendaRaFramework.Instance.AllowRateusPopup)
        {
            ContextManager.Instance.Push(new RateUsContext());
        }
    }

    /// <summary>
    /// 刷新经验等数据
    /// </summary>
    private void RefreshplayerInfo()
    {
        int playerExp = StrategyGameData.Instance.profile.Exp;
        // The level is character "1000"'s Level plus one, clamped to the number of upgrade
        // entries, e.g. Level 7 with 5 entries shows 5.
        int playerLevel = characterDataDictionary["1000"].Level + 1;
        if(playerLevel > upgradeList.Count)
        {
            playerLevel = upgradeList.Count;
        }

        if (!StrategyGameData.Instance.profile.IsExpFull(playerExp))
        {
            // Multiplying by 1f makes the division floating point; integer division would give 0
            // until the bar is full. The numerator is the experience left after whole levels
            // (GetMod), and the denominator is the requirement of the entry that ExpToLevel picks.
            expImg.fillAmount = GetMod(playerExp)*1f / upgradeList[StrategyGameData.Instance.profile.ExpToLevel(playerExp)].ExpNeed;
            levelText.text = "LV: " + playerLevel;
            expText.text = GetMod(playerExp) + "/" + upgradeList[StrategyGameData.Instance.profile.ExpToLevel(playerExp)].ExpNeed;
        }
        else
        {
            // At full experience the bar is filled and both texts show the same localized string
            // keyed "1053".
            expImg.fillAmount = 1;
            levelText.text = LTLocalization.GetText("1053");
            expText.text = LTLocalization.GetText("1053");
        }

        // Above level 1 the stats come from the upgrade table keyed by the level as a string
        // (level 3 looks up "3"); at level 1 they come from character "1000"'s base values. Either
        // way the weapon adds attack and the equipment adds defence and hp, and a missing key
        // throws KeyNotFoundException.
        if(playerLevel > 1)
        {
            attackText.text = playerUpgradeDictionary[playerLevel + string.Empty].AttackValue + weaponDataDictionary[currentWeaponId].Attack + string.Empty;
            defenceText.text = playerUpgradeDictionary[playerLevel + string.Empty].DefenceValue + equipDataDictionary[currentEquipId].defence + string.Empty;
            hpText.text = playerUpgradeDictionary[playerLevel + string.Empty].HPValue + equipDataDictionary[currentEquipId].hp + string.Empty;
        }
        else
        {
            attackText.text = characterDataDictionary["1000"].attack + weaponDataDictionary[currentWeaponId].Attack + string.Empty;
            defenceText.text = characterDataDictionary["1000"].defence + equipDataDictionary[currentEquipId].defence + string.Empty;
            hpText.text = characterDataDictionary["1000"].hp + equipDataDictionary[currentEquipId].hp + string.Empty;
        }
    }

    public override void OnEnter(BaseContext context)
    {
        // Raycasts are re-enabled first. Then the mode set by HomeSceneManager decides whether
        // another view is pushed straight over this one or the rate-us popup may appear.
        base.OnEnter(context);
        isStopRaycast = false;
        switch(HomeSceneManager.enterHomeSceneMode)
        {
            // ChooseModeView and HomeView_Map both open ChooseContext; only HomeView and unlisted
            // modes reach RateUs.
            case EnterHomeSceneMode.ChooseModeView:
                ContextManager.Instance.Push(new ChooseContext());
                break;
            //角色界面
            case EnterHomeSceneMode.HomeView_Character:
                ContextManager.Instance.Push(new PlayerInformationContext());
                break;
            //主界面
            case EnterHomeSceneMode.HomeView:
                RateUs();
                break;
            //地图界面
            case EnterHomeSceneMode.HomeView_Map:
                ContextManager.Instance.Push(new ChooseContext());
                break;
            default:
                RateUs();
                break;
        }
        // Runs after the switch in every mode, so the panels are filled even when a pushed view
        // covers them.
        RefreshplayerInfo();
        AdsReward();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Because the red point is hidden on pause, it clears as soon as any view opens over the
        // menu, not only the embattle one.
        isStopRaycast = true;
        if(redPointObj.activeSelf)
        {
            redPointObj.SetActive(false);
        }
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        isStopRaycast = false;

        // Reread because the pushed view may have changed the equipment; the stats refreshed below
        // use these ids.
        currentWeaponId = StrategyGameData.Instance.profile.WeaponId;
        currentEquipId = StrategyGameData.Instance.profile.EquipId;
        // Compares against the weapon id captured in Init, not against the previous resume, so
        // once the weapon differs every later resume takes this branch.
        if (originalWeaponId != currentWeaponId)
        {
            Destroy(playerModel);
        }
        // Checked again so that a purchase made in a pushed view hides the button on return.
        if (PlayerPrefs.HasKey(KeyCenter.FIRST_PURCHASE_IS_OVER))
        {
            firstPurchaseBtn.gameObject.SetActive(false);
        }
        RefreshplayerInfo();
        AdsReward();
    }

    /// <summary>
    /// Hides the button for this view only; the next Init decides again from the "dailygiftend"
    /// PlayerPrefs value.
    /// </summary>
    public void OnDaliyGiftEnd(object sender, EventArgs args)
    {
        signinBtn.gameObject.SetActive(false);
    }

    public void OnUnlockCharacterDisplayRedPoint(object sender, EventArgs args)
    {
        redPointObj.SetActive(true);
    }


    private void Update()
    {
        // While a guide view exists, all input handling here is skipped, including Escape.
        if(GuideView_.Instance != null)
        {
            return;
        }
        //Android退出功能
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // The click tone plays on every Escape press, but a quit context is pushed only when
            // no QuitGameView exists, so repeated presses don't stack dialogs.
            if (QuitGameView.Instance == null)
            {
                ContextManager.Instance.Push(new QuitGameContext());
            }
        }
    }

    /// <summary>
    /// 实例化玩家
    /// </summary>
    private void GeneratePlayer()
    {
        string path = "Prefab/Character/Player";
        var playerPrefab = Resources.Load(path) as GameObject;

        // The skin name is set on the loaded prefab before Instantiate, so the copy is created
        // already using the weapon's skin; an unknown weapon id throws here.
        string weaponSpriteName = StrategyGameData.Instance.weaponConfig.weaponDataDictionary[currentWeaponId].WeaponSpriteName;
        playerPrefab.transform.Find("Skeleton/BoneFollow").GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName = weaponSpriteName;
        playerPrefab.transform.Find("Skeleton").GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName = weaponSpriteName;

        playerModel = Instantiate(playerPrefab) as GameObject;
        // Fixed world position and a 1.2 scale; both skeleton renderers then get the "Background"
        // sorting layer with order 1, and the shadow is hidden.
        playerModel.transform.position = new Vector3(2.8f, 1f, 0);
        playerModel.transform.localScale = Vector3.one * 1.2f;
        playerModel.transform.Find("Skeleton").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "IDLE0";
        playerModel.transform.Find("Skeleton").GetComponent<MeshRenderer>().sortingLayerName = "Background";
        playerModel.transform.Find("Skeleton").GetComponent<MeshRenderer>().sortingOrder = 1;
        playerModel.transform.Find("Skeleton/BoneFollow").GetComponent<MeshRenderer>().sortingLayerName = "Background";
        playerModel.transform.Find("Skeleton/BoneFollow").GetComponent<MeshRenderer>().sortingOrder = 1;
        playerModel.transform.Find("Skeleton/Shadow").gameObject.SetActive(false);
        //销毁玩家组件
        Destroy(playerModel.GetComponent<Freezemovement>());
        // Destroy defers removal to the end of the frame, leaving the model with only its
        // rendering parts plus the CharacterSelectItem added below.
        Destroy(playerModel.GetComponent<DizzyMovement>());
        Destroy(playerModel.GetComponent<Attacks_Player>());
        Destroy(playerModel.GetComponent<IdleMovement_Common>());
        Destroy(playerModel.GetComponent<DamageMovement_Common>());
        Destroy(playerModel.GetComponent<PlayerSkillController>());
        Destroy(playerModel.GetComponent<DeathMovement_Common>());
        Destroy(playerModel.GetComponent<GroundMovement_Mx100>());
        Destroy(playerModel.GetComponent<ZendaRa.StrategyGameKit.Character>());
        Destroy(playerModel.transform.Find("Collider").GetComponent<BoxCollider2D>());

        CharacterSelectItem item= playerModel.AddComponent<CharacterSelectItem>();
        item.Init(SelectItemType.Player, 0, 0, string.Empty, false);

        Character character = playerModel.GetComponent<ZendaRa.StrategyGameKit.Character>();
    }

    /// <summary>
    /// 取余
    /// </summary>
    /// <param name="exp"></param>
    private int GetMod(int exp)
    {
        // Walks the upgrade table, subtracting each level's ExpNeed while exp covers it, and
        // returns what is left at the first level it cannot cover. For example, with needs 100,
        // 200, 300 and exp 250: 250 - 100 = 150, and 150 < 200, so it returns 150. Returns -1 when
        // exp covers every entry.
        for(int i = 0; i < upgradeList.Count; i++)
        {
            if (exp >= upgradeList[i].ExpNeed)
            {
                exp -= upgradeList[i].ExpNeed;
            }
            else
            {
                return exp;
            }
        }
        return -1;
    }
}
