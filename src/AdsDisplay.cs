/*
 * Shows the profile's ad counter in a text field and lets a button play a rewarded video. When the
 * video's completion callback fires, the counter goes up by one, a WATCHADS_END notification is
 * posted and the label is redrawn. While the object is enabled, the label also follows the
 * profile's AdsFinishedEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class AdsDisplay : MonoBehaviour {
    public Text coinText;
    public Button watchAdsBtn;
    void Start()
    {
        Refresh();
        // Removing every listener first, including any set in the inspector, means a click only
        // starts the ad.
        watchAdsBtn.onClick.RemoveAllListeners();
        watchAdsBtn.onClick.AddListener(watchAds);
    }

    void watchAds()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        PluginManager.Instance.ShowRewardAds(adsFinshed, RewardVideoChanel.UNITY);
    }

    /// <summary>
    /// Runs only as the completion callback passed to ShowRewardAds. The count is raised before the
    /// notification, so listeners read the new value.
    /// </summary>
    void adsFinshed()
    {
        ZendaRa.StrategyGameKit.StrategyGameData.Instance.profile.AdsCount++;
        Singleton<XJEventManager>.Instance.PostNotification("WATCHADS_END", this,System.EventArgs.Empty);
        Refresh();
    }

    public void Refresh()
    {
        if (coinText != null)
        {
            
            coinText.text = ZendaRa.StrategyGameKit.StrategyGameData.Instance.profile.AdsCount.ToString();
        }
    }

    void OnEnable()
    {
        Refresh();
        ZendaRa.StrategyGameKit.StrategyGameData.Instance.profile.AdsFinishedEvent += Refresh;
    }

    void OnDisable()
    {
        // Skips unsubscribing when the data singleton is already null, so disabling does not
        // throw.
        if (ZendaRa.StrategyGameKit.StrategyGameData.Instance != null)
        {
            ZendaRa.StrategyGameKit.StrategyGameData.Instance.profile.AdsFinishedEvent -= Refresh;
        }
    }
}
