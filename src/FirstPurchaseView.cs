/*
 * First-purchase pack screen. InitOnce shows the gold and diamond amounts of the first
 * FirstPurchaseData entry and initialises the IAP button with the product data stored under that
 * entry's id. While the view is enabled it listens for iap_event and reacts only to that product.
 * On success it adds the amounts to the profile, sets a PlayerPrefs flag and pops the context. On
 * failure it shows a localized tip. The view destroys itself on exit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 首充礼包：购买成功后发放礼包内容，并记录首充已完成
/// </summary>
public class FirstPurchaseView : BaseView
{
    private Button closeBtn;
    private ButtonIap buyBtn;
    private Text goldText;
    private Text diamondText;
    private Text tipText;

    /// <summary>
    /// The pack shown and checked by OnIapEvent. It is read once in Init.
    /// </summary>
    private FirstPurchaseData firstPurchaseData;

    private void OnEnable()
    {
        // Purchase results for any product arrive through this event, and OnIapEvent filters them
        // by product id.
        XJEventManager.Instance.AddListener("iap_event", OnIapEvent);
    }

    private void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("iap_event", OnIapEvent);
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        Init();
        Register();
    }

    private void Init()
    {
        closeBtn = transform.Find("bg/Button_close").GetComponent<Button>();
        buyBtn = transform.Find("bg/Button_buy").GetComponent<ButtonIap>();
        goldText = transform.Find("bg/gold/Text").GetComponent<Text>();
        diamondText = transform.Find("bg/diamond/Text").GetComponent<Text>();
        tipText = transform.Find("bg/tip").GetComponent<Text>();

        // Only index 0 is used, so an empty list throws here.
        firstPurchaseData = StrategyGameData.Instance.firstPurchaseDataConfig.FirstPurchaseDataList[0];
        goldText.text = firstPurchaseData.goldCount + string.Empty;
        diamondText.text = firstPurchaseData.diamondCount + string.Empty;
        // The product data is looked up by the pack id, and the dictionary indexer throws if that
        // id is missing.
        buyBtn.Init(ZendaRaData.Instance.iapProductDataDictionary[firstPurchaseData.id]);
    }

    private void Register()
    {
        closeBtn.onClick.AddListener(OnClickClose);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Cleared on each entry so a failure message from an earlier attempt is not left showing.
        tipText.text = string.Empty;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The view is destroyed on every exit instead of being hidden.
        Destroy(gameObject);
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    private void OnIapEvent(object sender, EventArgs args)
    {
        IapEventArgs e = args as IapEventArgs;
        // Results for other products are ignored.
        if (e.iapProductId != firstPurchaseData.id)
        {
            return;
        }
        if (e.Success)
        {
            // The currencies are credited and the flag is stored as 1 before the context is
            // popped.
            StrategyGameData.Instance.profile.Gold += firstPurchaseData.goldCount;
            StrategyGameData.Instance.profile.Diamond += firstPurchaseData.diamondCount;
            PlayerPrefs.SetInt(KeyCenter.FIRST_PURCHASE_IS_OVER, 1);
            // 返回主界面，主界面 OnResume 隐藏首充按钮
            ContextManager.Instance.Pop();
        }
        else
        {
            // On a failed purchase the view stays open and shows a localized failure tip.
            tipText.text = LTLocalization.GetText("1060");
        }
    }
}
