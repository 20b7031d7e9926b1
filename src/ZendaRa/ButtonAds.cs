/*
 * Sets up a button that spends the profile's ad count as a currency. Init stores the item and
 * colours the cost red when the count is below adsNeed and green otherwise. For a full-level item
 * it instead disables and restyles the button. It then wires a click handler that either deducts
 * adsNeed and runs the success callback or, when the count is short, pushes a tip context. While
 * enabled, AdsFinishedEvent recolours the cost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ButtonAds : MonoBehaviour
    {

        public Text adsCoinText;
        public Text adsText;
        public Image coinImg;
        private ZendaRaObject zendaRaObject;

        void OnEnable()
        {
            StrategyGameData.Instance.profile.AdsFinishedEvent += adsRefresh;
        }

        void OnDisable()
        {
            if (StrategyGameData.Instance != null)
            {
                StrategyGameData.Instance.profile.AdsFinishedEvent -= adsRefresh;
            }
        }

        /// <summary>
        /// Depends on Init having stored zendaRaObject before the event fires.
        /// </summary>
        private void adsRefresh()
        {
            if (StrategyGameData.Instance.profile.AdsCount < zendaRaObject.adsNeed)
            {
                adsCoinText.color = Color.red;
                adsText.GetComponent<XJText>().ChangeFontColor(Color.red);
            }
            else
            {
                adsCoinText.color = Color.green;
                adsText.GetComponent<XJText>().ChangeFontColor(Color.green);
            }
        }

        public void Init(ZendaRaObject zendaRaObject, Action successEvent, bool isFullLevel = false)
        {
            // A null item leaves the button untouched, including any click handler it already has.
            if (zendaRaObject == null)
            {
                return;
            }
            this.zendaRaObject = zendaRaObject;
            Button button = GetComponent<Button>();
            if (button == null)
            {
                Debugx.LogError("CoinButton 为空");
                return;
            }
            if (this.adsText != null)
            {
               
                // The full-level path disables the Button component, swaps in the first UI sprite,
                // hides the cost and icon, and shows localized text in place of the price.
                if (isFullLevel)
                {
                    button.enabled = false;
                    button.image.sprite = global::WarriorGameData.Instance.UISpriteArray.mySprites[0];
                    this.adsText.color = Color.white;
                    this.adsCoinText.color = Color.white;
                    this.adsCoinText.gameObject.SetActive(false);
                    this.coinImg.gameObject.SetActive(false);
                    this.adsText.text = LTLocalization.GetText("21");
                }
                else
                {
                    // Uses the same colour rule as adsRefresh: with adsNeed 3, a count of 2 is red
                    // and a count of 3 is green.
                    if (StrategyGameData.Instance.profile.AdsCount < zendaRaObject.adsNeed)
                    {
                        adsCoinText.color = Color.red;
                        adsText.GetComponent<XJText>().ChangeFontColor(Color.red);
                    }
                    else
                    {
                        adsCoinText.color = Color.green;
                        adsText.GetComponent<XJText>().ChangeFontColor(Color.green);
                    }
                    this.adsCoinText.text = zendaRaObject.adsNeed + string.Empty;
                }
            }
            // Clearing first means calling Init again does not stack handlers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone("UI_Click");
                // The check reads the count at click time, not the colour drawn by Init. With a
                // count of 5 and adsNeed 3, a click leaves 2.
                if (StrategyGameData.Instance.profile.AdsCount >= zendaRaObject.adsNeed)
                {
                    StrategyGameData.Instance.profile.AdsCount -= (zendaRaObject.adsNeed);
                    this.adsCoinText.text = zendaRaObject.adsNeed + string.Empty;
                    if (successEvent != null)
                    {
                        successEvent();
                    }
                }
                else
                {
                    // When the count is short, nothing is deducted and only the tip context is
                    // pushed.
                    Singleton<ContextManager>.Instance.Push(new global::CommonTipContext("20", true));
                }



            });
        }
    }
}
