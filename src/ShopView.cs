/*
 * Clones a hidden template into one purchase button per recharge entry, and credits diamonds when
 * an iap_event reports a purchase of one of those entries. The event listener is attached only
 * while the view is enabled. OnIapEvent looks entries up in rechargeDataList, which Init fills
 * during InitOnce. The tip text is cleared on each enter and then set to a localized success or
 * failure message by the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 商店：每个充值项一个购买按钮，购买结果由 "iap_event" 通知
/// </summary>
public class ShopView : BaseView
{
    private Button closeBtn;
    private Text tipText;
    private GameObject itemObj;

    private List<RechargeData> rechargeDataList;

    private void OnEnable()
    {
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
        tipText = transform.Find("bg/tip").GetComponent<Text>();
        itemObj = transform.Find("bg/items/item").gameObject;
        rechargeDataList = StrategyGameData.Instance.rechargeDataConfig.rechargeDataList;

        // 按充值配置生成商品按钮
        for (int i = 0; i < rechargeDataList.Count; i++)
        {
            // Clones go under the template's parent and are switched on; the template itself is
            // left as it is.
            GameObject item = Instantiate(itemObj, itemObj.transform.parent);
            item.name = rechargeDataList[i].rechargeId;
            item.transform.Find("count").GetComponent<Text>().text = rechargeDataList[i].diamondCount + string.Empty;
            // The indexer throws KeyNotFoundException if the IAP product table lacks this
            // rechargeId.
            item.GetComponent<ButtonIap>().Init(ZendaRaData.Instance.iapProductDataDictionary[rechargeDataList[i].rechargeId]);
            item.SetActive(true);
        }
    }

    private void Register()
    {
        closeBtn.onClick.AddListener(OnClickClose);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        tipText.text = string.Empty;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(gameObject);
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    /// <summary>
    /// 购买结果：成功则加钻石
    /// </summary>
    private void OnIapEvent(object sender, EventArgs args)
    {
        IapEventArgs e = args as IapEventArgs;
        // Events for products that are not in this shop's recharge list are ignored.
        RechargeData rechargeData = rechargeDataList.Find(rd => rd.rechargeId == e.iapProductId);
        if (rechargeData == null)
        {
            return;
        }
        if (e.Success)
        {
            // The amount is the matched entry's diamondCount and is added only on success.
            StrategyGameData.Instance.profile.Diamond += rechargeData.diamondCount;
            tipText.text = LTLocalization.GetText("1061");
        }
        else
        {
            tipText.text = LTLocalization.GetText("1060");
        }
    }
}
