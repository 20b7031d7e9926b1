/*
 * Battle HUD. InitOnce finds the pause, horn, rage and currency widgets, caches the scene's
 * PlayerRage and sets up one magic slot per entry of the fight magic list. Update then redraws the
 * rage bar and its text from that PlayerRage on every frame. While the view is enabled it listens
 * for win, fail and currency events. Win and fail start a coroutine that pushes the result context
 * after a fixed delay. The horn spends a full rage bar to spawn every unit in the fight candidate
 * list for the player team.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 战斗界面：左右移动、跳跃、攻击与魔法按钮（AttackButtonControl），拖放释放的魔法（CombatSkillItem），
/// 怒气条与号角（怒气满时召唤出战阵容），金币钻石，暂停；战斗胜负时打开胜利或失败界面
/// </summary>
public class FightView : BaseView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points to this view, so destroying
    /// an older view does not wipe a newer one's reference.
    /// </summary>
    public static FightView Instance;

    /// <summary>
    /// 可拖放释放的魔法Id
    /// </summary>
    public List<string> combatSkillList;

    private Button pauseBtn;
    private Button hornBtn;
    private Image rageImage;
    private Text rageText;
    private Text goldText;
    private Text diamondText;

    private PlayerRage playerRage;

    /// <summary>
    /// 胜负后等待多久打开结算界面
    /// </summary>
    private const float RESULT_DELAY_TIME = 2f;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a hidden view from reacting. Both
        // currency events share one handler, which redraws gold and diamond together.
        Singleton<XJEventManager>.Instance.AddListener("GAME_WIN", OnGameWin);
        Singleton<XJEventManager>.Instance.AddListener("GAME_FAIL", OnGameFail);
        Singleton<XJEventManager>.Instance.AddListener("CHANGE_GOLD", OnChangeCurrency);
        Singleton<XJEventManager>.Instance.AddListener("CHANGE_DIAMOND", OnChangeCurrency);
    }

    void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener("GAME_WIN", OnGameWin);
        Singleton<XJEventManager>.Instance.RemoveListener("GAME_FAIL", OnGameFail);
        Singleton<XJEventManager>.Instance.RemoveListener("CHANGE_GOLD", OnChangeCurrency);
        Singleton<XJEventManager>.Instance.RemoveListener("CHANGE_DIAMOND", OnChangeCurrency);
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);

        pauseBtn = transform.Find("pause").GetComponent<Button>();
        hornBtn = transform.Find("box_skill/Button").GetComponent<Button>();
        rageImage = transform.Find("box_skill/rage").GetComponent<Image>();
        rageText = transform.Find("box_skill/Text").GetComponent<Text>();
        goldText = transform.Find("currency/gold/Text").GetComponent<Text>();
        diamondText = transform.Find("currency/diamond/Text").GetComponent<Text>();

        // Update reads playerRage, rageImage and rageText on every frame, so this method must run
        // before the first Update.
        playerRage = FightSceneManager.Instance.PlayerRage;

        //拖放魔法，多余的格子隐藏
        combatSkillList = StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList;
        // Passing true also finds slots that are inactive.
        CombatSkillItem[] combatSkillItems = transform.Find("magic").GetComponentsInChildren<CombatSkillItem>(true);
        // Example: with 5 slots and 3 magic IDs, slots 0 to 2 are initialised with their own
        // positions 0 to 2, and slots 3 and 4 are hidden.
        for (int i = 0; i < combatSkillItems.Length; i++)
        {
            if (i < combatSkillList.Count)
            {
                combatSkillItems[i].Init(i);
            }
            else
            {
                combatSkillItems[i].gameObject.SetActive(false);
            }
        }

        pauseBtn.onClick.AddListener(OnClickPause);
        hornBtn.onClick.AddListener(OnClickHorn);

        RefreshCurrency();
    }

    void Update()
    {
        // The bar fills from the lerped rage so it moves smoothly. The text uses the real rage cut
        // to an int, so a real rage of 47.8 out of 100 shows "47/100".
        rageImage.fillAmount = playerRage.CurrentLerpRage / playerRage.RageMax;
        rageText.text = (int)playerRage.CurrentRealRage + "/" + playerRage.RageMax;
    }

    private void OnClickPause()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new PauseContext());
    }

    /// <summary>
    /// 号角：怒气满时召唤出战阵容里的全部士兵，清空怒气
    /// </summary>
    private void OnClickHorn()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // The click tone plays on every press, but nothing else happens until the real rage
        // reaches RageMax.
        if (playerRage.CurrentRealRage < playerRage.RageMax)
        {
            return;
        }
        List<string> fightCandidateList = StrategyGameData.Instance.fightCandidateConfig.FightCandidateList;
        Dictionary<string, CharacterData> characterDataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
        for (int i = 0; i < fightCandidateList.Count; i++)
        {
            // Each ID in FightCandidateList spawns one player unit. An ID missing from
            // characterDataDictionary throws here, and then ClearRage is not reached.
            CharacterLoader.Instance.GenerateOneUnit(characterDataDictionary[fightCandidateList[i]], TeamType.Player, null, null);
        }
        // Rage is cleared only after every unit has been spawned.
        playerRage.ClearRage();
    }

    private void OnChangeCurrency(object sender, EventArgs e)
    {
        RefreshCurrency();
    }

    private void RefreshCurrency()
    {
        goldText.text = StrategyGameData.Instance.profile.Gold.ToString();
        diamondText.text = StrategyGameData.Instance.profile.Diamond.ToString();
    }

    private void OnGameWin(object sender, EventArgs e)
    {
        StartCoroutine(ShowResult(new WinContext()));
    }

    private void OnGameFail(object sender, EventArgs e)
    {
        //无尽模式失败即结算
        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            // In endless mode a loss opens the stats context instead of the fail context, and the
            // return skips the fail push.
            StartCoroutine(ShowResult(new StatsContext()));
            return;
        }
        StartCoroutine(ShowResult(new FailContext()));
    }

    IEnumerator ShowResult(BaseContext context)
    {
        // Waits RESULT_DELAY_TIME (2 seconds) before pushing. The coroutine runs on this
        // MonoBehaviour, so it stops if the view's object is deactivated or destroyed during the
        // wait.
        yield return Yielders.GetWaitForSeconds(RESULT_DELAY_TIME);
        ContextManager.Instance.Push(context);
    }
}
