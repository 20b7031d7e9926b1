/*
 * Shows the activity screen, which advertises exchanging diamonds for gold. InitOnce finds the
 * widgets by their hierarchy paths, fills in the localized texts and the diamond cost, and then
 * hooks up the close and exchange buttons. The exchange button pushes the confirmation dialog,
 * which performs the actual trade. Entering or resuming shows the object, and exiting or pausing
 * hides it, so the screen stays hidden while the dialog is on top.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class AcitivityView : BaseView
{
    private Button buttonReturn;
    private Text describeText;
    private Text describe1Text;
    private Text describe2Text;
    private Text diamondText;
    private Text exchangeText;
    private Button exchangeBtn;
    /// <summary>
    /// The lookups depend on the exact child names in the prefab; Find returns null for a renamed
    /// child, and GetComponent would then throw.
    /// </summary>
    private void InitChooseViewOnce()
    {
        buttonReturn = transform.Find("bg/Button_close").GetComponent<Button>();
        describeText = transform.Find("bg/banner/Text").GetComponent<Text>();
        describe1Text = transform.Find("bg/banner/Text (1)").GetComponent<Text>();
        describe2Text = transform.Find("bg/banner/Text (2)").GetComponent<Text>();
        diamondText = transform.Find("bg/Text").GetComponent<Text>();

        exchangeText = transform.Find("bg/Button_exchange/Text (1)").GetComponent<Text>();
        exchangeBtn = transform.Find("bg/Button_exchange").GetComponent<Button>();

        // Reads the same key "114" cost that the confirmation dialog deducts, so both screens show
        // the same figure.
        diamondText.text = StrategyGameData.Instance.globalDataConfig.globalDataDictionary["114"].value + "";

        describeText.text = LTLocalization.GetText("7");
        describe1Text.text = LTLocalization.GetText("8");
        describe2Text.text = LTLocalization.GetText("9");
        exchangeText.text = LTLocalization.GetText("10");
    }
    private void Register()
    {
        buttonReturn.onClick.AddListener(OnClickButtonReturn);
        exchangeBtn.onClick.AddListener(OnClickButtonExchange);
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

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        this.gameObject.SetActive(true);
    }
    void OnClickButtonReturn()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }
    /// <summary>
    /// Only opens the confirmation dialog; no diamonds or gold change here.
    /// </summary>
    void OnClickButtonExchange()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new AcitivityConfirmContext());
    }
}
