/*
 * Shows a locked character's stats, description and animated model, and offers gold, diamond and
 * ad buttons to unlock it. InitOnce reads the character key from UnlockPlayerContext.ID, finds the
 * UI children by path, hides the payment types that are not offered and sets their spacing, wires
 * each button to Success, then fills the texts and spawns the model. All data comes from
 * StrategyGameData's characterDataDictionary under that key, so the entry must exist before the
 * view initializes. A completed payment marks the character unlocked, pops the context and starts
 * the item's unlock effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class UnlockPlayerView : BaseView
{
    Text txt_atk;
    Text txt_def;
    Text txt_live;
    Text txt_cd;
    Text txt_coinUnlock;
    Text txt_diamonUnlock;
    Text txt_videoUnlock;
    Text txt_info;
    ButtonCoin btn_coinUnlock;
    ButtonDiamond btn_diamondUnlock;
    ButtonAds btn_videoUnlock;
    Button btn_close;
    Transform stage;
    HorizontalLayoutGroup hlg;
    /// <summary>
    /// Character key copied once in InitOnce; every dictionary lookup in this view uses it.
    /// </summary>
    string ID;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        // ID must be set before CheckButton, AddListener and the refresh methods, which all index
        // the dictionary with it; GetElements must run before them because it fills the fields
        // they use.
        ID = UnlockPlayerContext.ID;
        GetElements();
        CheckButton();
        AddListener();
        RefreshDynamicInfo();
        RefreshStaticInfo();
    }

    /// <summary>
    /// 检查更新方式按钮是否存在
    /// </summary>
    private void CheckButton()
    {
        // A negative cost means that payment type is not offered, so the button's whole parent
        // container is hidden; a cost of zero or more shows it.
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject.diamondNeed < 0)
        {
            btn_diamondUnlock.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_diamondUnlock.transform.parent.gameObject.SetActive(true);
        }
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject.goldNeed < 0)
        {
            btn_coinUnlock.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_coinUnlock.transform.parent.gameObject.SetActive(true);
        }
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject.adsNeed < 0)
        {
            btn_videoUnlock.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_videoUnlock.transform.parent.gameObject.SetActive(true);
        }
        //设置间距
        bool diamondShown = btn_diamondUnlock.transform.parent.gameObject.activeSelf;
        bool coinShown = btn_coinUnlock.transform.parent.gameObject.activeSelf;
        bool videoShown = btn_videoUnlock.transform.parent.gameObject.activeSelf;
        hlg.spacing = 0;
        // Gives 100 when exactly two containers are shown, and also when none are.
        if ((diamondShown == coinShown && videoShown == false) || (videoShown == coinShown && diamondShown == false) || (videoShown == diamondShown && coinShown == false))
        {
            hlg.spacing = 100;
        }
        // Chained == groups left to right as (diamondShown == coinShown) == videoShown. Traced
        // over all cases, this resets spacing to 0 when one or all three containers are shown. For
        // example, with only gold shown the test above fails, and (false == true) == false is
        // true, so spacing is 0.
        if( diamondShown == coinShown == videoShown)
        {
            hlg.spacing = 0;
        }

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        this.gameObject.SetActive(true);
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Exit destroys the whole view object, the spawned model included.
        GameObject.Destroy(this.gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Only the model stage is hidden while another context covers this one; OnResume shows it
        // again.
        stage.gameObject.SetActive(false);
    }


    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        stage.gameObject.SetActive(true);
    }

    private void GetElements()
    {
        txt_atk = this.transform.Find("bg/attack/Text").GetComponent<Text>();
        txt_def = this.transform.Find("bg/defense/Text").GetComponent<Text>();
        txt_live = this.transform.Find("bg/live/Text").GetComponent<Text>();
        txt_cd = this.transform.Find("bg/cd/Text").GetComponent<Text>();
        txt_info = this.transform.Find("bg/Image/Text").GetComponent<Text>();

        btn_coinUnlock = this.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").GetComponent<ButtonCoin>();
        btn_videoUnlock = this.transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)").GetComponent<ButtonAds>();
        btn_diamondUnlock =this.transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)").GetComponent<ButtonDiamond>();

        btn_close = this.transform.Find("bg/Button_close").GetComponent<Button>();

        stage = this.transform.Find("Len/Stage");

        hlg = this.transform.Find("bg/ButtonList").GetComponent<HorizontalLayoutGroup>();

        txt_coinUnlock = this.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock/Text (1)").GetComponent<Text>();
        txt_diamonUnlock = this.transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)/Text (1)").GetComponent<Text>();
        txt_videoUnlock = this.transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)/Text (1)").GetComponent<Text>();
        // Only Chinese and English switch the description font; any other language keeps the font
        // set on the prefab.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.CN:
                txt_info.font = Resources.Load<Font>("fonts/汉仪粗圆简");
                break;
            case LanguageType.EN:
                txt_info.font = Resources.Load<Font>("fonts/Berlin Sans FB Demi");
                break;
        }

        // All three unlock buttons share the same localized label key.
        txt_videoUnlock.text = LTLocalization.GetText("1015");
        txt_diamonUnlock.text = LTLocalization.GetText("1015");
        txt_coinUnlock.text = LTLocalization.GetText("1015");
    }

    private void AddListener()
    {
        // Every payment button gets the same character data object and the same Success callback,
        // so whichever payment completes first performs the unlock.
        btn_coinUnlock.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject, Success, false);
        btn_diamondUnlock.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject, Success, false);
        btn_videoUnlock.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].zendaRaObject, Success, false);
        btn_close.onClick.AddListener(OnClickClose);
    }



    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    private void Success()
    {
        // The unlocked flag is written to the shared character data before the context is popped
        // and before the item's effect runs.
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Unlock = true;
        ContextManager.Instance.Pop();
        UnlockPlayerContext.Instance.csi.UnlockEffectAndAnimation();
    }

    //动态刷新攻 防 cd,血
    private void RefreshDynamicInfo()
    {
        txt_atk.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].attack.ToString();
        txt_def.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].defence.ToString();
        txt_live.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].hp.ToString();
        // The cd label shows RageConsume.
        txt_cd.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].RageConsume.ToString(); ;
    }
    private void RefreshStaticInfo()
    {
        string textID = (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Id);//从1901开始翻译
        // Description keys are offset by 1901 from the numeric character Id, so Id "5" becomes key
        // "1906"; a non-numeric Id makes Convert.ToInt32 throw.
        textID = (Convert.ToInt32(textID) + 1901).ToString();
        txt_info.text = LTLocalization.GetText(textID);
        ModelLoad();
    }
    //刷新模型
    private void ModelLoad()
    {
        // The prefab is found by ID under Prefab/Character with the Mx- prefix. Parenting with
        // worldPositionStays false makes the zero position and unit scale set below relative to
        // the stage.
        GameObject characterPrefab = Resources.Load("Prefab/Character/Mx-" + ID) as GameObject;
        GameObject model = GameObject.Instantiate(characterPrefab, stage ,false);
        //把不用的脚本删除（节省新开销）
        UnityEngine.Object.Destroy(model.GetComponent<BlastUpMovement_Common>());
        UnityEngine.Object.Destroy(model.GetComponent<AI_Mx100>());
        UnityEngine.Object.Destroy(model.GetComponent<GroundMovement_Mx100>());
        UnityEngine.Object.Destroy(model.GetComponent<Attacks_Mx100>());
        UnityEngine.Object.Destroy(model.GetComponent<DamageMovement_Common>());
        UnityEngine.Object.Destroy(model.GetComponent<IdleMovement_Common>());
        UnityEngine.Object.Destroy(model.GetComponent<DodgeMovement_Common>());
        UnityEngine.Object.Destroy(model.GetComponent<DeathMovement_Common>());
        UnityEngine.Object.Destroy(model.GetComponent<Character>());

        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one;
        StartCoroutine(PlayAni(model));
    }

    private IEnumerator PlayAni(GameObject character)
    {
        // The SkeletonAnimation is found on the Skeleton child before the wait. The 0.1 second
        // delay means the idle loop starts after the stripped components are gone.
        Spine.Unity.SkeletonAnimation skAni = character.transform.Find("Skeleton").GetComponent<Spine.Unity.SkeletonAnimation>();
        yield return Yielders.GetWaitForSeconds(0.1f);
        //播放待机动画,自动播放
        skAni.loop = true;
        // Setting AnimationName on a looping SkeletonAnimation starts IDLE0 repeating.
        skAni.AnimationName = "IDLE0";
    }
}
