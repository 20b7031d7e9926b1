/*
 * Shows the purchase dialog for unlocking the next combat slot. On entry it reads the slot type
 * and id from the most recently created BuySlotContext and looks up that slot's unlock costs. It
 * shows only the gold, diamond and ad options whose cost is not -1, and wires each one to
 * UnlockEmbattleSlot. A completed unlock advances a stored slot counter and pops the dialog; the
 * return button pops it without unlocking. InitOnce must run before OnEnter so the button
 * references exist.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using StrategyGameKit = ZendaRa.StrategyGameKit;

public class BuySlotView : BaseView
{
    private Button buttonReturn;
    private Image iconImg;
    private ButtonCoin goldBtn;
    private ButtonAds adsBtn;
    private ButtonDiamond diamondBtn;

    /// <summary>
    /// Child paths are fixed. Each currency button sits one level below the panel that OnEnter
    /// shows or hides.
    /// </summary>
    private void InitBuySlotViewOnce()
    {
        buttonReturn = transform.Find("return").GetComponent<Button>();
        iconImg = transform.Find("box_down/main_slot/equip_before/weaponicon").GetComponent<Image>();

        goldBtn = transform.Find("box_down/main_slot/buyslot/gold/Button_gold").GetComponent<ButtonCoin>();
        diamondBtn = transform.Find("box_down/main_slot/buyslot/diamond/Button_diamond").GetComponent<ButtonDiamond>();
        adsBtn = transform.Find("box_down/main_slot/buyslot/ads/Button_ads").GetComponent<ButtonAds>();

    }

    private void Register()
    {
        buttonReturn.onClick.AddListener(OnClickButtonReturn);
    }

    /// <summary>
    /// Children are looked up before registering, since Register uses buttonReturn.
    /// </summary>
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        InitBuySlotViewOnce();
        Register();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        // Character slots read EmbattleUnlockDataDictionary and every other slot type reads the
        // magic dictionary; both branches then apply the same rule to the entry for the context
        // id.
        if (BuySlotContext.Instance.fightCombatSlotType == FightCombatSlotType.Character)
        {
            var dic = StrategyGameKit.StrategyGameData.Instance.embattleUnlockConfig.EmbattleUnlockDataDictionary;
            // A cost of -1 means the option is not offered, so the button's parent panel is
            // hidden. Otherwise the panel is shown and the button receives the cost entry plus the
            // unlock callback.
            if (dic[BuySlotContext.Instance.id].goldNeed == -1)
            {
                goldBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                goldBtn.transform.parent.gameObject.SetActive(true);
                goldBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
            if (dic[BuySlotContext.Instance.id].diamondNeed == -1)
            {
                diamondBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                diamondBtn.transform.parent.gameObject.SetActive(true);
                diamondBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
            if (dic[BuySlotContext.Instance.id].adsNeed == -1)
            {
                adsBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                adsBtn.transform.parent.gameObject.SetActive(true);
                adsBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
        }
        else
        {
            // Same three checks as above, applied to the magic-slot table.
            var dic = StrategyGameKit.StrategyGameData.Instance.embattleUnlockConfig.EmbattleUnlockMagicDataDictionary;
            if (dic[BuySlotContext.Instance.id].goldNeed == -1)
            {
                goldBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                goldBtn.transform.parent.gameObject.SetActive(true);
                goldBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
            if (dic[BuySlotContext.Instance.id].diamondNeed == -1)
            {
                diamondBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                diamondBtn.transform.parent.gameObject.SetActive(true);
                diamondBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
            if (dic[BuySlotContext.Instance.id].adsNeed == -1)
            {
                adsBtn.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                adsBtn.transform.parent.gameObject.SetActive(true);
                adsBtn.Init(dic[BuySlotContext.Instance.id], UnlockEmbattleSlot);
            }
        }
    }

    private void UnlockEmbattleSlot()
    {
        if (BuySlotContext.Instance.fightCombatSlotType == FightCombatSlotType.Character)
        {
            // PlayerPrefs.GetInt returns 0 when the key is absent, so the first unlock stores 1;
            // each call adds one.
            var id = PlayerPrefs.GetInt("CurrentCombatCharacterSlotId");
            id++;
            PlayerPrefs.SetInt("CurrentCombatCharacterSlotId", id);
        }
        else
        {
            var id = PlayerPrefs.GetInt("CurrentCombatMagicSlotId");
            id++;
            PlayerPrefs.SetInt("CurrentCombatMagicSlotId", id);
        }
        // Closes this dialog once the counter is saved.
        Singleton<ContextManager>.Instance.Pop();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pausing hides the dialog just as exiting does; OnResume shows it again.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        gameObject.SetActive(false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        gameObject.SetActive(true);
    }

    private void OnClickButtonReturn()
    {
        // Leaves without unlocking, so the slot counters are untouched.
        AudioManager.Instance.PlayTone("UI_Click");
        Singleton<ContextManager>.Instance.Pop();
    }
}
