/*
 * Configures a purchase button priced in diamonds. Init stores the item and the full-level flag,
 * then shows diamondNeed in red when the profile's diamonds are below it, green otherwise. For a
 * full-level item it instead disables and greys out the button. A click handler either deducts
 * diamondNeed and runs the success callback or, when diamonds are short, pushes a tip context.
 * While enabled, diamondRefreshEvent recolours the price unless the item is full level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ButtonDiamond : MonoBehaviour
    {
        public Text coinText;
        public Text coinDescribeText;
        public Image coinImg;
        private ZendaRaObject zendaRaObject;
        /// <summary>
        /// Kept from Init so diamondRefresh can tell that a full-level button must stay as Init
        /// drew it.
        /// </summary>
        private bool isFullLevel;

        void OnEnable()
        {
            StrategyGameData.Instance.profile.diamondRefreshEvent += diamondRefresh;
        }

        void OnDisable()
        {
            if (StrategyGameData.Instance!=null)
            {
                StrategyGameData.Instance.profile.diamondRefreshEvent -= diamondRefresh;
            }
        }

        private void diamondRefresh(int gap)
        {
            // Keeps a full-level button white, as Init set it, when the diamond total changes.
            if (isFullLevel)
            {
                return;
            }
            // 9 diamonds against 10 needed is red, and 10 is green. Init must have run first so
            // zendaRaObject is set.
            if (StrategyGameData.Instance.profile.Diamond < zendaRaObject.diamondNeed)
            {
                coinText.color = Color.red;
                coinDescribeText.GetComponent<XJText>().ChangeFontColor(Color.red);
            }
            else
            {
                coinText.color = Color.green;
                coinDescribeText.GetComponent<XJText>().ChangeFontColor(Color.green);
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
            this.isFullLevel = isFullLevel;
            Button button = GetComponent<Button>();
            if (button == null)
            {
                Debugx.LogError("CoinButton 为空");
                return;
            }
            // All visual setup depends on coinText being assigned. Without it, only the click
            // handler is installed.
            if (this.coinText != null)
            {

                // The full-level path disables the Button component, swaps in the first UI sprite,
                // hides the price and icon, and shows localized text instead.
                if (isFullLevel)
                {
                    button.enabled = false;
                    button.image.sprite = global::WarriorGameData.Instance.UISpriteArray.mySprites[0];
                    this.coinText.color = Color.white;
                    this.coinDescribeText.GetComponent<XJText>().ChangeFontColor(Color.white);
                    this.coinText.gameObject.SetActive(false);
                    this.coinImg.gameObject.SetActive(false);
                    this.coinDescribeText.text = LTLocalization.GetText("21");
                }
                else
                {
                    if (StrategyGameData.Instance.profile.Diamond < zendaRaObject.diamondNeed)
                    {
                        coinText.color = Color.red;
                        coinDescribeText.GetComponent<XJText>().ChangeFontColor(Color.red);
                    }
                    else
                    {
                        coinText.color = Color.green;
                        coinDescribeText.GetComponent<XJText>().ChangeFontColor(Color.green);
                    }
                    this.coinText.text = zendaRaObject.diamondNeed + string.Empty;
                }
            }
            // Clearing first means calling Init again does not stack handlers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone("UI_Click");
                // Checks the balance at click time: 10 diamonds against 10 needed passes and
                // leaves 0.
                if (StrategyGameData.Instance.profile.Diamond >= zendaRaObject.diamondNeed)
                {
                    // The deduction happens before the callback, so the callback sees the reduced
                    // balance.
                    StrategyGameData.Instance.profile.Diamond -= (zendaRaObject.diamondNeed);
                    if (successEvent != null)
                    {
                        successEvent();
                    }
                }
                else
                {
                    // When diamonds are short, nothing is deducted and a tip context is pushed
                    // with extra flags.
                    Singleton<ContextManager>.Instance.Push(new global::CommonTipContext("13", false, false, true));
                }
            });
        }
    }
}
