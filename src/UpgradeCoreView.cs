/*
 * Shows and performs level upgrades for the character stored under key "998", comparing its
 * current hp with its hp after the upgrade. Hp values come from the character's growList and from
 * characterGrowDataDictionary entries keyed "998" plus a three-digit level; GetGrowData and
 * GetNextGrowData build those keys from the current Level. InitOnce builds either the normal
 * upgrade layout or, when Level is already 9, a final layout with the after panel collapsed.
 * Success raises Level, gives the buttons new cost data and refreshes the labels. Every lookup
 * reads the live Level, so the order of reads around Success's Level++ decides which entry is
 * used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using Debug = ZendaRa.Debugx;

public class UpgradeCoreView : BaseView
{
    Text txt_liveBefore;
    Text txt_liveAfter;
    Text txt_coinCost;
    Text txt_videoCost;
    Text txt_Information;
    Text txt_coinUp;
    Text txt_videoUp;
    Text txt_diamondUp;
    Text txt_level;

    ButtonCoin btn_coinUpgrade;
    ButtonAds btn_videoUpgrade;
    ButtonDiamond btn_diamond;
    Button btn_close;
    Transform up_before;
    Transform up_after;
    HorizontalLayoutGroup hlg;
    string lastHp;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        GetElements();
        CheckButton();
        // Level 9 is the final state that Success produces. This branch rebuilds that layout and
        // returns early, so AddListener and RefreshDynamicInfo never run here; that is why the
        // close listener is added inside it.
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level == 9)
        {

            // In the final state the buttons get the character's zendaRaObject with true as the
            // third argument, instead of a grow entry with false.
            btn_coinUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            btn_videoUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            btn_diamond.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            // Only the gold and ad buttons themselves are hidden, not their containers, so the
            // diamond button stays usable.
            if (btn_coinUpgrade.gameObject.activeSelf)
            {
                btn_coinUpgrade.gameObject.SetActive(false);
            }
            if (btn_videoUpgrade.gameObject.activeSelf)
            {
                btn_videoUpgrade.gameObject.SetActive(false);
            }
            // Scaling the after panel to zero hides it but keeps it in the layout, and the before
            // panel moves to x 135 to stand alone.
            up_after.localScale = Vector3.zero;
            up_before.GetComponent<RectTransform>().localPosition = new Vector3(135, 0, 0);
            btn_close.onClick.AddListener(OnClickClose);
            txt_level.text = "LV." + (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level + 1).ToString() ;
            RefreshStaticInfo();
            return;
        }
        AddListener();
        RefreshDynamicInfo();
        RefreshStaticInfo();
    }

    private void RefreshHpText()
    {
        int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level;
        if (level == 0)
        {
            txt_liveBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].hp.ToString();
        }
        else
        {
            // growList is zero-based: at Level 3 the current label shows growList[2].hp and the
            // next label shows growList[3].hp. Level 0 has no list entry, so the base hp is used.
            txt_liveBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].growList[level - 1].hp.ToString();
        }
        // At Level 9 there is no next value, so the after label is cleared.
        if (level < 9)
        {
            txt_liveAfter.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].growList[level].hp.ToString();
        }
        else
        {
            txt_liveAfter.text = String.Empty;
        }
    }

    /// <summary>
    /// 检查更新方式按钮是否存在
    /// </summary>
    private void CheckButton()
    {
        // Visibility follows the grow entry that GetGrowData picks for the current Level, and a
        // negative cost hides that payment's container. The spacing chain evaluates as
        // (diamondShown == coinShown) == videoShown: 100 when two containers or none are shown, 0
        // when one or all three are.
        if (GetGrowData().diamondNeed < 0)
        {
            btn_diamond.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_diamond.transform.parent.gameObject.SetActive(true);
        }
        if (GetGrowData().goldNeed < 0)
        {
            btn_coinUpgrade.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_coinUpgrade.transform.parent.gameObject.SetActive(true);
        }
        if (GetGrowData().adsNeed < 0)
        {
            btn_videoUpgrade.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_videoUpgrade.transform.parent.gameObject.SetActive(true);
        }
        //设置间距
        bool diamondShown = btn_diamond.transform.parent.gameObject.activeSelf;
        bool coinShown = btn_coinUpgrade.transform.parent.gameObject.activeSelf;
        bool videoShown = btn_videoUpgrade.transform.parent.gameObject.activeSelf;
        hlg.spacing = 0;
        if ((diamondShown == coinShown && videoShown == false) || (videoShown == coinShown && diamondShown == false) || (videoShown == diamondShown && coinShown == false))
        {
            hlg.spacing = 100;
        }
        if (diamondShown == coinShown == videoShown)
        {
            hlg.spacing = 0;
        }

    }
    /// <summary>
    /// 当这个页面，再次被打开的时候播放一次
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(BaseContext context)
    {
        // The object is activated before the base call, and both hp labels are rewritten from
        // growList on every entry.
        this.gameObject.SetActive(true);
        base.OnEnter(context);
        RefreshHpText();

    }

    public override void OnPause(BaseContext context)
    {

        base.OnPause(context);

    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Exit destroys the view object.
        GameObject.Destroy(this.gameObject);
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }


    private void GetElements()
    {
        txt_liveBefore = this.transform.Find("bg/upgrade_before/Live/Text").GetComponent<Text>();
        txt_liveAfter = this.transform.Find("bg/upgrade_after/Live/Text").GetComponent<Text>();
        txt_Information = this.transform.Find("bg/Image/Text").GetComponent<Text>();

        btn_coinUpgrade = this.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").GetComponent<ButtonCoin>();
        btn_videoUpgrade = this.transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)").GetComponent<ButtonAds>();
        btn_diamond = this.transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)").GetComponent<ButtonDiamond>();
        btn_close = this.transform.Find("bg/Button_close").GetComponent<Button>();

        up_before = this.transform.Find("bg/upgrade_before");
        up_after = this.transform.Find("bg/upgrade_after");
        txt_level = this.transform.Find("bg/LV").GetComponent<Text>();
        hlg = this.transform.Find("bg/ButtonList").GetComponent<HorizontalLayoutGroup>();

        //文本
        txt_coinUp = this.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock/Text (1)").GetComponent<Text>();
        txt_diamondUp = this.transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)/Text (1)").GetComponent<Text>();
        txt_videoUp = this.transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)/Text (1)").GetComponent<Text>();

        txt_coinUp.text = LTLocalization.GetText("1014");
        txt_diamondUp.text = LTLocalization.GetText("1014");
        txt_videoUp.text = LTLocalization.GetText("1014");
    }


    private void AddListener()
    {
        // GetGrowData is evaluated once per button, and each call reads the same current Level, so
        // all three buttons get the same entry.
        btn_coinUpgrade.Init(GetGrowData(), Success, false);
        btn_videoUpgrade.Init(GetGrowData(),  Success, false);
        btn_diamond.Init(GetGrowData(), Success, false);
        btn_close.onClick.AddListener(OnClickClose);
    }

    private void Success()
    {
        // Debug here is the Debugx alias from the using directive.
        Debug.Log("Success");
        //第9级的时候添加，因为是升级+2级，所以下一等级是9的时候会马上变成10，多拿了第10等级的属性
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level == 8)
        {

            btn_coinUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            btn_videoUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            btn_diamond.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].zendaRaObject, Success, true);
            if (btn_coinUpgrade.gameObject.activeSelf)
            {
                btn_coinUpgrade.gameObject.SetActive(false);
            }
            if (btn_videoUpgrade.gameObject.activeSelf)
            {
                btn_videoUpgrade.gameObject.SetActive(false);
            }

            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].hp = GetGrowData().hp;
            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level++;
            up_after.localScale = Vector3.zero;
            up_before.GetComponent<RectTransform>().localPosition = new Vector3(135, 0, 0);
            txt_liveBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].hp.ToString();
            txt_level.text = "LV." + (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level + 1 ) .ToString() ;
            return;
        }
            // GetNextGrowData uses Level + 3 before the increment, which equals what GetGrowData
            // returns after it. For example, Level 3 gives key 998006 here, and after Level++ to
            // 4, GetGrowData also reads 998006.
            btn_coinUpgrade.Init(GetNextGrowData(), Success, false);
            btn_videoUpgrade.Init(GetNextGrowData(), Success, false);
            btn_diamond.Init(GetNextGrowData(), Success, false);
            // Both helpers build their key from the current Level, so hp and the button data must
            // be read before Level++; incrementing first would shift every lookup up by one level.
            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].hp = GetGrowData().hp;
            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level++;
        // RefreshDynamicInfo re-runs CheckButton for the new level, then RefreshHpText overwrites
        // both hp labels from growList.
        RefreshDynamicInfo();
        RefreshHpText();
    }




    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    /// <summary>
    /// 动态刷新攻 防 cd,血
    /// </summary>
    private void RefreshDynamicInfo()
    {
        // Button visibility is re-checked first because the cost entry changes with each level.
        CheckButton();
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level == 0)
        {
            txt_liveBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].hp.ToString();
        }
        else if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level != 9)
        {
            int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level;
            // For Levels 1 through 8 the current hp comes from the entry for Level + 1. For
            // example, Level 3 reads 998004 here, while the after label below reads 998005 through
            // GetGrowData.
            txt_liveBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary["998" + (level + 1).ToString("D3")].hp.ToString();
        }
        else
        {
            txt_liveBefore.text = GetGrowData().hp.ToString();
        }
        txt_liveAfter.text = GetGrowData().hp.ToString();
        // The label shows Level + 1, so a stored Level 0 displays as LV.1.
        txt_level.text = "LV." + (StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level + 1).ToString() ;
    }
    private void RefreshStaticInfo()
    {
        txt_Information.text = LTLocalization.GetText("2019");
    }
    /// <summary>
    /// 获取下一个等级的物件
    /// </summary>
    /// <returns></returns>
    private CharacterGrowData GetNextGrowData()
    {
        // There is no ContainsKey fallback here, so if the key for Level + 3 is absent, the
        // dictionary indexer throws KeyNotFoundException.
        int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level;
        level += 3;
        string nextid = "998" + level.ToString("D3");
        return StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextid];
    }

    
     private CharacterGrowData GetGrowData()
    {
        // Selects the entry for Level + 2, formatted with D3, so Level 4 gives key 998006. If that
        // key is absent it falls back to Level + 1; for example, Level 8 tries 998010 and then
        // 998009, and a missing fallback key throws.
        int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["998"].Level;
        level += 2 ;
        string nextid = "998" + level.ToString("D3");
        if(StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary.ContainsKey(nextid) == false)
        {
            nextid = "998" + (level - 1).ToString("D3");
            return StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextid];
        }
        return StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextid];
    }



}
