/*
 * Makes a button play a rewarded video on the channel that is available when Init runs. The label
 * shows the given localized key, or a fixed unavailable key when no channel exists. Each completed
 * video adds one to the profile's AdsCount and then runs the success callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ButtonWatchAds : MonoBehaviour
    {

        private const string adsUnAvailableKey = "19";
        public Button button;
        public Text buttonText;
        private string adsAvailableKey = string.Empty;

        public void Init(string ltlocalizationKey,Action successEvent)
        {
            adsAvailableKey = ltlocalizationKey;
            // The channel is read once and captured by the click handler, so it is not checked
            // again when the button is clicked.
            var rvc = PluginManager.Instance.AvailableRewardVideoChanel();
            // The label is set before the Button lookup, so it changes even when no Button is
            // found and no handler is wired.
            buttonText.text = (RewardVideoChanel.NONE == rvc) ? LTLocalization.GetText(adsUnAvailableKey) : LTLocalization.GetText(adsAvailableKey);
            Button button = GetComponent<Button>();
            if (button == null)
            {
                Debugx.LogError("Ads Button 为空");
                return;
            }
            // Clearing first means calling Init again does not stack handlers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone("UI_Click");
                PluginManager.Instance.ShowRewardAds(()=> {
                    StrategyGameData.Instance.profile.AdsCount++;
                   
                    if (successEvent != null)
                    {
                        successEvent();
                    }
                },rvc);
            });
        }
    }
}
