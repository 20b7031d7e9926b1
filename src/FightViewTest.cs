/*
 * Debug overlay for the fight scene that lets a tester change the time scale, jump to another
 * stage, kill every unit on one side, toggle AI debug logs and watch seven animated sliders.
 * InitOnce moves the sliders onto the ground and sky spawn points and caches the player's rage
 * object. Update then reads that object every frame to print the rage value, and it advances the
 * sliders' looping fill. The notification handlers restart the DOTween animations with id "1",
 * then a coroutine restarts those with id "2" three seconds later. The public methods call into
 * the FightSceneManager, CharacterLoader and TimeManager singletons, so those must already exist
 * when they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using DG.Tweening;
using ZendaRa.StrategyGameKit;
using UnityEngine.UI;
using System;

public class FightViewTest : BaseView
{
    public Slider timeScaleSlider;
    public Text timeScaleText;

    public InputField stageIdInputField;
    public Text stageIdText;

    public Button killPlayerButton;
    public Button KILLOpponentButton;

    public Text mpText;
    public Text zhujuexuli;
    WeaponData weaponData;

    /// <summary>
    /// Needs at least seven entries: InitOnce moves indices 0 to 3 onto ground spawn points and
    /// indices 4 to 6 onto sky spawn points, and SliderChange animates every entry.
    /// </summary>
    public Slider[] groundSliders;
    public Button showLine;

    public Transform notification;
    public Text notificaitonContent;

    public DOTweenAnimation[] dota;

    public Button showLog;
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
    }

    /// <summary>
    /// Cached in InitOnce; Update reads it every frame, so an Update before InitOnce would
    /// dereference null.
    /// </summary>
    PlayerRage PlayerRage;
    private void Update()
    {
        // Truncates the interpolated rage to an int, so 37.8 of 100 displays as "37/100".
        zhujuexuli.text = ((int)PlayerRage.CurrentLerpRage + "/" + PlayerRage.RageMax);
        SliderChange();
    }

    /// <summary>
    /// Waits three seconds, then restarts the tweens with id "2" on every entry, after the id "1"
    /// restart done by the notification handlers.
    /// </summary>
    IEnumerator WaitDOTween()
    {
        yield return Yielders.GetWaitForSeconds(3);
        for (int i = 0; i < dota.Length; i++)
            dota[i].DORestartById("2");
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        // Looks up the weapon for the profile's WeaponId; the dictionary indexer throws if that id
        // has no entry.
        weaponData = ZendaRa.StrategyGameKit.StrategyGameData.Instance.weaponConfig.weaponDataDictionary[ZendaRa.StrategyGameKit.StrategyGameData.Instance.profile.WeaponId];
        // Spawn positions come from CharacterLoader, so its ground (four used) and sky (three
        // used) position arrays must be filled before this view initialises.
        groundSliders[0].transform.position = CharacterLoader.Instance.groundBornPosition[0];
        groundSliders[1].transform.position = CharacterLoader.Instance.groundBornPosition[1];
        groundSliders[2].transform.position = CharacterLoader.Instance.groundBornPosition[2];
        groundSliders[3].transform.position = CharacterLoader.Instance.groundBornPosition[3];
        groundSliders[4].transform.position = CharacterLoader.Instance.skyBornPosition[0];
        groundSliders[5].transform.position = CharacterLoader.Instance.skyBornPosition[1];
        groundSliders[6].transform.position = CharacterLoader.Instance.skyBornPosition[2];
        // Restarts the shared phase used by SliderChange at zero.
        value = 0;
        PlayerRage = FightSceneManager.Instance.PlayerRage;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Disables the scene's GuideManager while this view is shown; FindObjectOfType returns
        // null when there is none, and this line would then throw.
        FindObjectOfType<GuideManager>().enabled = false;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    /// <summary>
    /// Restarts id "1" at once and schedules id "2" through WaitDOTween; OnBaseAttack and
    /// OnGameFail follow the same steps and differ only in the message text.
    /// </summary>
    void OnGameWin(object sender, System.EventArgs e)
    {
        for (int i = 0; i < dota.Length; i++)
            dota[i].DORestartById("1");
        StartCoroutine(WaitDOTween());
        notificaitonContent.text = "你赢了";
    }

    void OnBaseAttack(object sender, System.EventArgs e)
    {
        for (int i = 0; i < dota.Length; i++)
            dota[i].DORestartById("1");
        StartCoroutine(WaitDOTween());
        notificaitonContent.text = "基地正在被攻击";
    }

    void OnGameFail(object sender, System.EventArgs e)
    {
        for (int i = 0; i < dota.Length; i++)
            dota[i].DORestartById("1");
        StartCoroutine(WaitDOTween());
        notificaitonContent.text = "你败了";
    }

    public void ChangeTimeScale()
    {
        // Passes the slider value to TimeManager, then reads Time.timeScale back for the label, so
        // the label shows the applied scale, e.g. 2 becomes "x2.0".
        ZendaRa.TimeManager.Instance.SetTimeScale(timeScaleSlider.value);
        timeScaleText.text = "TimeMachine: x" + Time.timeScale.ToString("F1");
    }

    public void ChangeStageId()
    {
        // A stage id is applied only when it exists as a key in stageDataDictionary; otherwise the
        // input field text is replaced with a fixed message and nothing else changes.
        if (ZendaRa.StrategyGameKit.StrategyGameData.Instance.stageDataConfig.stageDataDictionary.ContainsKey(stageIdInputField.text))
        {
            stageIdText.text = "跳关(当前: " + stageIdInputField.text + ")";
            // The id is stored before InitForTest runs, so anything that method reads from
            // currentStageId already holds the new stage.
            ZendaRa.StrategyGameKit.StrategyGameData.Instance.currentStageId = stageIdInputField.text;
            FightSceneManager.Instance.InitForTest();
        }
        else
        {
            stageIdInputField.text = "不存在";
        }
    }

    public void ToggleLine()
    {
        // The first slider's active state stands for all of them: every slider is switched to the
        // opposite of element 0's state.
        if (groundSliders[0].gameObject.activeSelf)
        {
            for (int i = 0; i < groundSliders.Length; i++)
            {
                groundSliders[i].gameObject.SetActive(false);
            }
        }
        else if (!groundSliders[0].gameObject.activeSelf)
        {
            for (int i = 0; i < groundSliders.Length; i++)
            {
                groundSliders[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Flips ShowDebugLog and sets the debugLog object of each character on both teams to match,
    /// but only for AI of type AI_Mx100, AI_Mx107 or AI_Mx111; characters with other AI types are
    /// left unchanged.
    /// </summary>
    public void ToggleLog()
    {
        // Does nothing when no FightSceneManager exists.
        if (FightSceneManager.Instance==null)
            return;
        if (FightSceneManager.Instance.ShowDebugLog)
        {
            FightSceneManager.Instance.ShowDebugLog = false;
            for (int i = 0; i < CharacterLoader.Instance.OpponentTeamList.Count; i++)
            {
                AI ai = CharacterLoader.Instance.OpponentTeamList[i].ai;
                if (ai is AI_Mx100)
                {
                    AI_Mx100 ai100 = (AI_Mx100)ai;
                    ai100.debugLog.gameObject.SetActive(false);
                }
                if (ai is AI_Mx107)
                {
                    AI_Mx107 ai107 = (AI_Mx107)ai;
                    ai107.debugLog.gameObject.SetActive(false);
                }
                if (ai is AI_Mx111)
                {
                    AI_Mx111 ai111 = (AI_Mx111)ai;
                    ai111.debugLog.gameObject.SetActive(false);
                }


            }
            for (int i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++)
            {
                AI ai = CharacterLoader.Instance.PlayerTeamList[i].ai;
                if (ai is AI_Mx100)
                {
                    AI_Mx100 ai100 = (AI_Mx100)ai;
                    ai100.debugLog.gameObject.SetActive(false);
                }
                if (ai is AI_Mx107)
                {
                    AI_Mx107 ai107 = (AI_Mx107)ai;
                    ai107.debugLog.gameObject.SetActive(false);
                }
                if (ai is AI_Mx111)
                {
                    AI_Mx111 ai111 = (AI_Mx111)ai;
                    ai111.debugLog.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            FightSceneManager.Instance.ShowDebugLog = true;
            for (int i = 0; i < CharacterLoader.Instance.OpponentTeamList.Count; i++)
            {
                AI ai = CharacterLoader.Instance.OpponentTeamList[i].ai;
                if (ai is AI_Mx100)
                {
                    AI_Mx100 ai100 = (AI_Mx100)ai;
                    ai100.debugLog.gameObject.SetActive(true);
                }
                if (ai is AI_Mx107)
                {
                    AI_Mx107 ai107 = (AI_Mx107)ai;
                    ai107.debugLog.gameObject.SetActive(true);
                }
                if (ai is AI_Mx111)
                {
                    AI_Mx111 ai111 = (AI_Mx111)ai;
                    ai111.debugLog.gameObject.SetActive(true);
                }
            }
            for (int i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++)
            {
                AI ai = CharacterLoader.Instance.PlayerTeamList[i].ai;
                if (ai is AI_Mx100)
                {
                    AI_Mx100 ai100 = (AI_Mx100)ai;
                    ai100.debugLog.gameObject.SetActive(true);
                }
                if (ai is AI_Mx107)
                {
                    AI_Mx107 ai107 = (AI_Mx107)ai;
                    ai107.debugLog.gameObject.SetActive(true);
                }
                if (ai is AI_Mx111)
                {
                    AI_Mx111 ai111 = (AI_Mx111)ai;
                    ai111.debugLog.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shared phase kept in [0, 1) and advanced by SliderChange every frame.
    /// </summary>
    float value;
    float sliderValue;
    void SliderChange()
    {
        // Steps the phase by 0.005 per frame, not per second, so one full cycle takes 200 frames
        // and its speed follows the frame rate.
        value += 0.005f;
        // Keeps only the fractional part, so the value wraps back below 1.
        value = value - (int)value;
        for (int i = 0; i < groundSliders.Length; i++)
        {
            // Each slider is offset by i * 0.1 and wrapped the same way; for example, value 0.95
            // at i = 2 gives 1.15, which is shown as 0.15.
            sliderValue = value + i * 0.1f - (int)(value + i * 0.1f);
            groundSliders[i].value = sliderValue;
        }
    }

    public void KillAllPlayer()
    {
        FightSceneManager.Instance.KillAllPlayer();
    }

    public void KillAllOpponent()
    {
        FightSceneManager.Instance.KillAllOpponent();
    }

    void OnGUI()
    {
        // Shows the configured Application.targetFrameRate in the top-left corner, not a measured
        // frame rate.
        GUI.Label(new Rect(0, 0, 200, 100), Application.targetFrameRate + string.Empty);
    }

}
