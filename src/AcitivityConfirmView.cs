/*
 * Runs a confirmation dialog that trades a fixed diamond cost for a random amount of gold.
 * InitOnce looks up the child widgets, fills their texts, and wires the two buttons; confirming
 * checks the balance, rolls the reward, updates the profile, and pushes either a congratulation or
 * a not-enough-diamonds context. The confirm flow relies on globalDataDictionary, which is cached
 * in InitOnce, so the buttons only work after it has run. When the pushed context is popped,
 * OnResume pops this dialog as well, so control returns to the screen beneath it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class AcitivityConfirmView : BaseView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the live dialog only while one
    /// exists.
    /// </summary>
    public static AcitivityConfirmView Instance;
    /// <summary>
    /// Each entry's x..y is an inclusive span of roll values, and its index lines up with the same
    /// index in diamond2GoldDataList.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.Vector2> randomRange;

    public ReturnType returnType;

    private Button buttonReturn;
    private Text describeText;
    private Text describe1Text;
    private Text diamondText;
    private Text cancelText;
    private Text confirmText;
    private Button cancelBtn;
    private Button confirmBtn;

    private int gold;
    private string imageName;

    private Dictionary<string, GlobalData> globalDataDictionary;
    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }
    private void InitChooseViewOnce()
    {
        describeText = transform.Find("bg/Text").GetComponent<Text>();
        describe1Text = transform.Find("bg/Text (1)").GetComponent<Text>();
        diamondText = transform.Find("bg/Image/Text (1)").GetComponent<Text>();

        cancelText = transform.Find("bg/Button_left/Text (1)").GetComponent<Text>();
        confirmText = transform.Find("bg/Button_right/Text (1)").GetComponent<Text>();
        cancelBtn = transform.Find("bg/Button_left").GetComponent<Button>();
        confirmBtn = transform.Find("bg/Button_right").GetComponent<Button>();

        // The entry with key "114" holds the diamond cost; both the label and OnClickButtonConfirm
        // read it.
        globalDataDictionary = StrategyGameData.Instance.globalDataConfig.globalDataDictionary;

        diamondText.text = globalDataDictionary["114"].value + "";

        describeText.text = LTLocalization.GetText("11");
        describe1Text.text = LTLocalization.GetText("12");
        cancelText.text = LTLocalization.GetText("1019");
        confirmText.text = LTLocalization.GetText("1018");

    }
    private void Register()
    {
        cancelBtn.onClick.AddListener(OnClickButtonReturn);
        confirmBtn.onClick.AddListener(OnClickButtonConfirm);

    }
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        InitChooseViewOnce();
        Register();
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        this.gameObject.SetActive(true);

    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        this.gameObject.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Popping right after resuming closes this dialog as soon as the congratulation or tip screen
    /// it pushed is closed.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        this.gameObject.SetActive(true);
    
        ContextManager.Instance.Pop();

    }
    void OnClickButtonReturn()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }
    /// <summary>
    /// Picks a reward in two passes: it maps a roll to a chance value, then maps that chance to a
    /// gold range and image.
    /// </summary>
    void GetRandomGold()
    {
        int getRandomNum;

        // The integer overload excludes its maximum, so rolls run from 1 to 9999.
        getRandomNum = UnityEngine.Random.Range(1, 10000);
        float getChance = 0.1f;

        List<Diamond2GoldData> diamond2GoldDataList = StrategyGameData.Instance.diamond2GoldDataConfig.diamond2GoldDataList;

        // A later matching span overwrites an earlier one, so the last span containing the roll
        // wins. For example, with spans (1,5000) and (5001,9999), a roll of 7200 selects index 1.
        // If no span matches, the chance stays at 0.1.
        for (int i = 0; i < randomRange.Count; i++)
        {
            if (getRandomNum <= randomRange[i].y)
            {
                if (getRandomNum >= randomRange[i].x)
                {
                    getChance = diamond2GoldDataList[i].chance;
                }
            }

        }
        // The matching uses exact float equality, and the last entry with that chance decides the
        // result. If no entry matches, gold and imageName keep their previous values.
        for (int j = 0; j < diamond2GoldDataList.Count; j++)
        {
            if (getChance == diamond2GoldDataList[j].chance)
            {
                gold = UnityEngine.Random.Range(diamond2GoldDataList[j].goldRandomMin, diamond2GoldDataList[j].goldRandomMax);
                imageName = diamond2GoldDataList[j].goldImageName;
            }
        }
    }
    void OnClickButtonConfirm()
    {

        AudioManager.Instance.PlayTone("UI_Click");


        float diamond = globalDataDictionary["114"].value;

        // The balance check uses the float cost, but the deduction below uses the cost cast to
        // int.
        if (StrategyGameData.Instance.profile.Diamond >= diamond)
        {
            // This must run before the gold is credited and before the congratulation context
            // receives gold and imageName.
            GetRandomGold();
            StrategyGameData.Instance.profile.Diamond -= (int)globalDataDictionary["114"].value;
            StrategyGameData.Instance.profile.Gold += gold;
            ContextManager.Instance.Push(new CongratulationContext(gold, imageName));
        }
        else
        {
            ContextManager.Instance.Push(new NoDiamondTipContext());
        }
    }
}
