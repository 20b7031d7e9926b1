/*
 * Builds the end-of-run results screen: reward totals from DropPackManager, this run's score
 * against a stored high score, and the experience gained, animated on a progress bar next to the
 * player's stats. InitOnce caches every UI node by its transform path, wires the confirm button,
 * then calls Refresh, which fills rewards and score and hands over to Init. Init adds the run's
 * experience to the profile, recomputes the level and starts the bar animation; its callback
 * reveals the per-level stat increases. Exiting unpauses time and destroys the view, and the
 * confirm button loads HomeScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

public class StatsView : BaseView
{
    #region 成员变量
    Text txt_title;//通关
    Text txt_scoreTitle;//UI
    Text txt_haha;//UI
    Text txt_score;//分数
    GameObject Img_title;

    Text txt_thisReward;//UI

    Text txt_diamondReward;//钻石
    Text txt_coinReward;//金币

    Text txt_makesure;//UI
    Button btn_makeSure;//确认按钮

    ExpProgressBar expProgressBar;
    Text expText;
    Text levelText;

    Text addExp;

    Text baseAttack;
    Text baseDefence;
    Text baseHp;

    Text addAttack;
    Text addDefence;
    Text addHp;
    /// <summary>
    /// Per-level upgrade table from the character config; GetMod subtracts its ExpNeed values in
    /// order, and Init indexes it by level.
    /// </summary>
    List<PlayerUpgradeData> upgradeList;

    #endregion
    /// <summary>
    /// Played from the progress bar callback only when at least one level boundary was crossed.
    /// </summary>
    ParticleSystem levelUp;
    #region 重载函数
    /// <summary>
    /// GetElements must run first: AddListener and Refresh dereference the fields it fills,
    /// including upgradeList used by GetMod.
    /// </summary>
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        GetElements();
        AddListener();

        Refresh();
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        TimeManager.Instance.UnPause(true);
        TimeManager.Instance.Pause(false);

        this.gameObject.SetActive(true);

    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        TimeManager.Instance.UnPause(true);

        // The view's GameObject is destroyed on exit, so it is not reused by a later entry.
        Destroy(this.gameObject);
    }
   
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
    #endregion

    #region 私有函数
    void GetElements()
    {
        //元素预设体
        Img_title = transform.Find("bg/img_title/Image").gameObject;

        // Each path must match the prefab hierarchy; if Find returns null, the chained
        // GetComponent call throws.
        txt_title = transform.Find("bg/img_title/txt_title").GetComponent<Text>();
        txt_title.text = LTLocalization.GetText("1026");

        txt_scoreTitle = transform.Find("bg/txt_scoretitle").GetComponent<Text>();
        txt_scoreTitle.text = LTLocalization.GetText("1027");
        txt_haha = transform.Find("bg/txt_scoretitle/txt_haha").GetComponent<Text>();
        txt_haha.text = LTLocalization.GetText("1029");
        txt_score = transform.Find("bg/txt_scoretitle/txt_score").GetComponent<Text>();

        //reward
        txt_thisReward = transform.Find("bg/img_reward/txt_title").GetComponent<Text>();
        txt_thisReward.text = LTLocalization.GetText("1028");
        txt_diamondReward = transform.Find("bg/img_reward/img_diamond/Text").GetComponent<Text>();
        txt_coinReward = transform.Find("bg/img_reward/img_coin/Text").GetComponent<Text>();

        txt_makesure = transform.Find("bg/btn_makesure/Text").GetComponent<Text>();
        btn_makeSure = transform.Find("bg/btn_makesure").GetComponent<Button>();
        // Sets the label through a second lookup of the same child node that txt_makesure holds.
        btn_makeSure.gameObject.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("1018");

        levelUp = transform.Find("bg/playerinfo/ExpBG/shenglijiemian").GetComponent<ParticleSystem>();

        //玩家信息
        expProgressBar = transform.Find("bg/playerinfo/ExpBG").GetComponent<ExpProgressBar>();
        expText = transform.Find("bg/playerinfo/ExpBG/Text").GetComponent<Text>();
        levelText = transform.Find("bg/playerinfo/level").GetComponent<Text>();
        addExp = transform.Find("bg/playerinfo/addexp").GetComponent<Text>();

        baseAttack = transform.Find("bg/playerinfo/attack/base").GetComponent<Text>();
        baseDefence = transform.Find("bg/playerinfo/defence/base").GetComponent<Text>();
        baseHp = transform.Find("bg/playerinfo/hp/base").GetComponent<Text>();

        addAttack = transform.Find("bg/playerinfo/attack/add").GetComponent<Text>();
        addDefence = transform.Find("bg/playerinfo/defence/add").GetComponent<Text>();
        addHp = transform.Find("bg/playerinfo/hp/add").GetComponent<Text>();

        // Cached here, so GetMod only works after GetElements has run.
        upgradeList = StrategyGameData.Instance.characterDataConfig.playerUpgradeList;

        AudioManager.Instance.PlayTone("shengli");

        // Chinese shows the text title and English the image title; any other language leaves both
        // as the prefab set them.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.CN:
                txt_title.gameObject.SetActive(true);
                Img_title.gameObject.SetActive(false);
                break;
            case LanguageType.EN:
                txt_title.gameObject.SetActive(false);
                Img_title.gameObject.SetActive(true);
                break;
        }
    }

    void AddListener()
    {
        btn_makeSure.onClick.AddListener(OnClickMakeSure);
    }

    void OnClickMakeSure()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Reports game statistics through the plugin layer, then unpauses before loading
        // HomeScene.
        PluginManager.Instance.GameStatiscsData();

        TimeManager.Instance.UnPause(true);
        Singleton<SMSceneManager>.Instance.LoadScreen("HomeScene");
    }
    //设值
    void Refresh()
    {
        // Rewards are the totals DropPackManager gathered during the run.
        txt_diamondReward.text = (DropPackManager.Instance.GetTotalDiamond()).ToString();
        txt_coinReward.text = (DropPackManager.Instance.GetTotalGold()).ToString();

        // Seeds the stored high score with 0 the first time.
        if(!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", 0);
        }

        int highScore = 0;

        // Only a strictly higher score is stored and submitted: stored 120 and run 150 stores and
        // submits 150, while a run of 120 falls to the else branch.
        if (FightSceneManager.Instance.EndlessTotalFuck > PlayerPrefs.GetInt("HighScore"))
        {
            highScore = FightSceneManager.Instance.EndlessTotalFuck;
            PlayerPrefs.SetInt("HighScore", highScore);
            PluginManager.Instance.SubmitScore(highScore);
            txt_haha.text = LTLocalization.GetText("1029");
        }
        else
        {
            highScore = PlayerPrefs.GetInt("HighScore");
        }

        // The run's own score is shown whether or not it set a new record.
        txt_score.text = FightSceneManager.Instance.EndlessTotalFuck.ToString();

        // Init reads upgradeList, so it must follow GetElements.
        Init();
    }
    public void Init()
    {
        Dictionary<string, PlayerUpgradeData> playerUpgradeDictionary = StrategyGameData.Instance.characterDataConfig.playerUpgradeDictionary;
        Dictionary<string, CharacterData> characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
        Dictionary<string, WeaponData> weaponData = StrategyGameData.Instance.weaponConfig.weaponDataDictionary;
        Dictionary<string, EquipData> equipData = StrategyGameData.Instance.equipConfig.equipDataDictionary;
        string weaponId = StrategyGameData.Instance.profile.WeaponId;
        string equipId = StrategyGameData.Instance.profile.EquipId;

        // layer counts level boundaries crossed; start and end are bar fill fractions; speed is
        // passed to the bar as is.
        int layer = 0;
        float start;
        float end;
        float speed = 3;

        //当前可累计的经验
        int gainedExp = (int)FightSceneManager.Instance.EndlessTotalExp;

        // Experience is added only if the profile was not already full before this run.
        if(!StrategyGameData.Instance.profile.IsExpFull(StrategyGameData.Instance.profile.Exp))
        {
            StrategyGameData.Instance.profile.Exp += gainedExp;
        }

        int playerExp = StrategyGameData.Instance.profile.Exp;

        // The level of character "1000" is recomputed from total experience; the displayed level
        // below is this value plus one.
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].Level = StrategyGameData.Instance.profile.ExpToLevel(playerExp);

        int currentLevel = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].Level + 1;

        // Caps the displayed level at the table size: Level 5 with a table of 3 entries shows 3.
        if(currentLevel > StrategyGameData.Instance.characterDataConfig.playerUpgradeList.Count)
        {
            currentLevel = StrategyGameData.Instance.characterDataConfig.playerUpgradeList.Count;
        }
            // When full, the bar stays at 0, both texts show a localized string, stats use the
            // capped level's entry plus weapon and equipment, and the gain label is hidden.
            if(StrategyGameData.Instance.profile.IsExpFull(playerExp))
            {
                start = 0;
                end = 0;
                layer = 0;

                expText.text = LTLocalization.GetText("1053");
                levelText.text = LTLocalization.GetText("1053");

                baseAttack.text = (playerUpgradeDictionary[currentLevel + string.Empty].AttackValue + weaponData[weaponId].Attack) + string.Empty;
                baseDefence.text = (playerUpgradeDictionary[currentLevel + string.Empty].DefenceValue + equipData[equipId].defence) + string.Empty;
                baseHp.text = (playerUpgradeDictionary[currentLevel + string.Empty].HPValue + equipData[equipId].hp) + string.Empty;

                addExp.gameObject.SetActive(false);
            }
            else
            {
                if (currentLevel > 1)
                {
                    // Bar fractions are the remainder inside a level divided by that level's
                    // ExpNeed, taken before and after the gain.
                    start = (float)GetMod(playerExp - gainedExp) / upgradeList[StrategyGameData.Instance.profile.ExpToLevel(playerExp - gainedExp)].ExpNeed;
                    end = (float)GetMod(playerExp) / upgradeList[StrategyGameData.Instance.profile.ExpToLevel(playerExp)].ExpNeed;
                    // Levels crossed by this run: ExpToLevel going from 1 to 3 gives 2.
                    layer = StrategyGameData.Instance.profile.ExpToLevel(playerExp) - StrategyGameData.Instance.profile.ExpToLevel(playerExp - gainedExp);
                    expText.text = GetMod(playerExp) + "/" + upgradeList[StrategyGameData.Instance.profile.ExpToLevel(playerExp)].ExpNeed;

                    baseAttack.text = (playerUpgradeDictionary[currentLevel + string.Empty].AttackValue + weaponData[weaponId].Attack) + string.Empty;
                    baseDefence.text = (playerUpgradeDictionary[currentLevel + string.Empty].DefenceValue + equipData[equipId].defence) + string.Empty;
                    baseHp.text = (playerUpgradeDictionary[currentLevel + string.Empty].HPValue + equipData[equipId].hp) + string.Empty;
                }
                else
                {
                    // At the first level the bar uses raw experience over entry "2"'s ExpNeed:
                    // need 100, 30 before and 40 gained gives start 0.3 and end 0.7.
                    int expNeed = StrategyGameData.Instance.characterDataConfig.playerUpgradeDictionary["2"].ExpNeed;
                    start = ((playerExp - gainedExp) * 1.0f) / expNeed;
                    end = (playerExp * 1.0f) / expNeed;
                    layer = 0;

                    // Base stats here come from the character data rather than the upgrade table.
                    baseAttack.text = (characterDataDictionary["1000"].attack + weaponData[weaponId].Attack) + string.Empty;
                    baseDefence.text = (characterDataDictionary["1000"].defence + equipData[equipId].defence) + string.Empty;
                    baseHp.text = (characterDataDictionary["1000"].hp + equipData[equipId].hp) + string.Empty;

                    expText.text = playerExp + "/" + expNeed;

                    if(playerExp == playerUpgradeDictionary[(currentLevel + 1) + string.Empty].ExpNeed)
                    {
                        playerExp = 0;
                    }
                }

                // Only this branch stores the end fraction under "ExpProgressBar".
                PlayerPrefs.SetFloat("ExpProgressBar", end);

                levelText.text = "LV: " + currentLevel ;
            }

            // With no gain, the label keeps whatever text the prefab had.
            if (gainedExp != 0)
            {
                addExp.text = "+" + gainedExp;
            }

            // The callback captures layer and currentLevel as computed above.
            expProgressBar.InitAndPlay(layer, start, end, speed, () =>
            {
                if (0 != layer)
                {
                    levelUp.gameObject.SetActive(true);
                    levelUp.Play();
                }

                addAttack.gameObject.SetActive(true);
                addDefence.gameObject.SetActive(true);
                addHp.gameObject.SetActive(true);

                // Above level 2 the increase is the gap between consecutive upgrade entries
                // (attack 15 at level 3 and 12 at level 2 shows +3); otherwise it is measured from
                // the base character data.
                if(currentLevel>2)
                {
                    addAttack.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].AttackValue - playerUpgradeDictionary[(currentLevel - 1) + string.Empty].AttackValue);
                    addDefence.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].DefenceValue - playerUpgradeDictionary[(currentLevel - 1) + string.Empty].DefenceValue);
                    addHp.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].HPValue - playerUpgradeDictionary[(currentLevel - 1) + string.Empty].HPValue);
                }
                else
                {
                    addAttack.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].AttackValue - characterDataDictionary["1000"].attack);
                    addDefence.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].DefenceValue - characterDataDictionary["1000"].defence);
                    addHp.text = "+" + (playerUpgradeDictionary[currentLevel + string.Empty].HPValue - characterDataDictionary["1000"].hp);
                }

            });

    }
    /// <summary>
    /// Walks upgradeList, subtracting each ExpNeed while exp covers it, and returns the remainder
    /// at the first entry it does not cover: with needs 100, 200, 300, exp 250 becomes 150 and 150
    /// is returned. If exp covers every entry, -1 is returned.
    /// </summary>
    int GetMod(int exp )
    {
        for (int i = 0; i < upgradeList.Count; i++)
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
    #endregion
}
