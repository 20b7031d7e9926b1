/*
 * Shows progress toward an item's ad requirement and turns the button into a rewarded-video
 * trigger. Refresh fills the bar and text from the item's own AdsFinished counter when privateAds
 * is set, and from the shared profile AdsCount otherwise. Init stores the item and callback,
 * refreshes, and installs a click handler. On ad completion that handler raises the counters,
 * refreshes, calls the OnAdsFinished hook, then the finished callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ButtonAdsProgress : MonoBehaviour
    {
        public Image progressBar;
        public Text progressText;
        private ZendaRaObject zendaRaObject;
        private Action adsFinishedEvent;

        void OnEnable()
        {
            // Draws nothing until Init has stored an item, because Refresh returns early on null.
            Refresh();
        }

        void OnDisable()
        {
        }

        public virtual void Refresh()
        {
            if (zendaRaObject == null)
            {
                return;
            }

            int curNum=0;
            if (zendaRaObject.privateAds)
            {
                curNum = zendaRaObject.AdsFinished;
                if (progressBar != null)
                {
                    // Two of adsNeed 5 gives a fill of 0.4. The cast avoids integer division,
                    // which would give 0.
                    progressBar.fillAmount = (float)curNum / zendaRaObject.adsNeed;
                }
                if (progressText != null)
                {
                    // Joins the integer count with adsNeed formatted as a float, so 2 of 5 reads
                    // "2/5".
                    progressText.text = curNum + "/" + (float)zendaRaObject.adsNeed;
                }
            }
            else
            {
               curNum = StrategyGameData.Instance.profile.AdsCount;
                if (progressBar != null)
                {
                    progressBar.fillAmount = (float)curNum / zendaRaObject.adsNeed;
                }
                if (progressText != null)
                {
                    progressText.text = curNum + "/" + (float)zendaRaObject.adsNeed;
                }
            }


        }

        /// <summary>
        /// Virtual hook called after each completed ad, after Refresh and before the finished
        /// callback.
        /// </summary>
        public virtual void OnAdsFinished()
        {
            
        }


        public virtual void Init(ZendaRaObject zendaRaObject, Action finishedEvent)
        {
            this.zendaRaObject = zendaRaObject;
            adsFinishedEvent = finishedEvent;
            Button button = GetComponent<Button>();
            if (button == null)
            {
                Debugx.LogError("Ads Button 为空");
                return;
            }
            Refresh();
            button.onClick.RemoveAllListeners();
            // The branch is chosen once, here. Changing privateAds later does not switch the
            // handler until Init runs again.
            if (zendaRaObject.privateAds)
            {
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone("UI_Click");
                    PluginManager.Instance.ShowRewardAds(() =>
                    {
                        // A private ad also counts toward the shared profile total, so both
                        // counters rise by one.
                        zendaRaObject.AdsFinished++;
                        StrategyGameData.Instance.profile.AdsCount++;
                        Refresh();
                        OnAdsFinished();
                        if (adsFinishedEvent != null)
                        {
                            adsFinishedEvent();
                        }
                    },RewardVideoChanel.UNITY);
                });
            }
            else
            {
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone("UI_Click");
                    PluginManager.Instance.ShowRewardAds(() =>
                    {
                        StrategyGameData.Instance.profile.AdsCount++;
                        Refresh();
                        OnAdsFinished();
                        if (adsFinishedEvent != null)
                        {
                            adsFinishedEvent();
                        }
                    },RewardVideoChanel.UNITY);
                });
            }
        }

    }
}
