/*
 * Shows a confirm-or-cancel tip over the context stack. InitOnce looks up children by fixed paths
 * and wires the buttons. OnEnter picks the confirm or ad button, the font and the text from
 * CommonTipContext.Instance rather than from the passed context. Confirm pushes follow-up screens
 * over the tip, while cancel and a finished ad pop it.
 */
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;
using DG.Tweening;
public class CommonTipView : ZendaRa.BaseView
{
    private Text describeText;
    private Text cancelText, confirmText;
   
    private Button cancelBtn,confirmBtn;
    private ButtonWatchAds watchAdsBtn;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        describeText = transform.Find("bg/bg/decribe").GetComponent<Text>();
        cancelBtn = transform.Find("bg/Button_cancel").GetComponent<Button>();
        confirmBtn = transform.Find("bg/Button_confirm").GetComponent<Button>();
        cancelText = transform.Find("bg/Button_cancel/Text (1)").GetComponent<Text>();
        confirmText = transform.Find("bg/Button_confirm/Text (1)").GetComponent<Text>();
        watchAdsBtn = transform.Find("bg/Button_ads").GetComponent<ButtonWatchAds>();
        AddListener();
        // Button labels are set once here and are not refreshed in OnEnter.
        cancelText.text = LTLocalization.GetText("1019");
        confirmText.text = LTLocalization.GetText("1018");

    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        // Exactly one of the confirm and ad buttons is visible, chosen by isWatchAds.
        if (CommonTipContext.Instance.isWatchAds)
        {
            confirmBtn.gameObject.SetActive(false);
            watchAdsBtn.gameObject.SetActive(true);
        }
        else
        {
            confirmBtn.gameObject.SetActive(true);
            watchAdsBtn.gameObject.SetActive(false);
        }
        // Only Chinese and English swap the font; other languages keep whatever font the label
        // already has.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.CN:
                describeText.font = Resources.Load<Font>("fonts/汉仪粗圆简");
                break;
            case LanguageType.EN:
                describeText.font = Resources.Load<Font>("fonts/Berlin Sans FB Demi");
                break;
            default: break;
        }
        describeText.text = LTLocalization.GetText(CommonTipContext.Instance.textKey);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        gameObject.SetActive(false);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning from a screen that confirm pushed also pops the tip, so the player lands on the
    /// screen below it.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        gameObject.SetActive(true);
        Singleton<ContextManager>.Instance.Pop();
    }

    private void GetElements()
    {

    }

    private void AddListener()
    {
        confirmBtn.onClick.AddListener(OnClickConfirm);
        cancelBtn.onClick.AddListener(OnClickClose);
        // The ad button shares the confirm label key and closes the tip through WatchAdsReturn.
        watchAdsBtn.Init("1018", WatchAdsReturn);


    }
    private void WatchAdsReturn()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    private void OnClickConfirm()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // With no flag set, confirm opens the activity screen. The flags are checked
        // independently, so isEndlessAccounts and isBuyDiamond together push both the stats and
        // the buy screens, with the buy screen on top.
        if (!CommonTipContext.Instance.isWatchAds && !CommonTipContext.Instance.isBuyDiamond && !CommonTipContext.Instance.isEndlessAccounts)
        {
            Singleton<ContextManager>.Instance.Push(new AcitivityContext());
        }
        if (CommonTipContext.Instance.isEndlessAccounts)
        {
            Singleton<ContextManager>.Instance.Push(new StatsContext());
        }
        if (CommonTipContext.Instance.isBuyDiamond)
        {
            Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
        }
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        Singleton<ContextManager>.Instance.Pop();
    }

}
