/*
 * A pop-up view on the context stack. InitOnce runs once: it finds the text and two buttons under
 * "bg", sets the text from localization and binds the buttons, while OnEnter and OnExit only show
 * and hide the object. When the watch-ads button reports a finished ad, OnAdsFinished turns off
 * further ads through PluginManager, saves the current TimeStamp under "stampKey" and pops the
 * context. The close button plays a click and pops without saving anything.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// 免广告奖励：看完一次视频广告后不再弹插屏广告，
/// 领取时间记在 stampKey，主界面按钮隐藏到间隔（global 116）结束
/// </summary>
public class AdsRewardView : BaseView
{
    private Text describeText;
    private Button closeBtn;
    private ButtonWatchAds watchAdsBtn;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        describeText = transform.Find("bg/Text").GetComponent<Text>();
        closeBtn = transform.Find("bg/Button_close").GetComponent<Button>();
        watchAdsBtn = transform.Find("bg/Button_ads").GetComponent<ButtonWatchAds>();
        describeText.text = LTLocalization.GetText("1064");
        closeBtn.onClick.AddListener(OnClickClose);
        watchAdsBtn.Init("1018", OnAdsFinished);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }

    private void OnAdsFinished()
    {
        PluginManager.Instance.SetDontShowAds();
        // The stamp is saved as an int in PlayerPrefs, so it keeps whatever integer TimeManager
        // reports.
        PlayerPrefs.SetInt("stampKey", TimeManager.Instance.TimeStamp);
        Singleton<ContextManager>.Instance.Pop();
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        Singleton<ContextManager>.Instance.Pop();
    }
}
