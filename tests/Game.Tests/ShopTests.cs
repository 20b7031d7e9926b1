/*
 * Covers the rewards reached from the home screen: the diamond shop, the first-purchase pack and
 * the daily sign-in. Purchases go through UnityPurchasing, and a test switches its Paid flag on to
 * let payments succeed, then back off in finally so other tests still see refusals. Sign-in timing
 * is moved by adding seconds to TimeManager.Instance.TimeStamp.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// The tip shown when the store does not complete a payment. It is checked both in the shop
        /// and in the first-purchase panel.
        /// </summary>
        const string Refused = "Purchase failed: the payment was not made.";

        [Fact]
        public void TheShopListsTheProductsWithPricesAndTheStoreRefusesThePurchase()
        {
            var game = Game.Home();
            game.Run("click shop");
            Assert.Equal("60", game.Text("diamond_60/count"));
            Assert.Equal("$0.99", game.Text("diamond_60/price"));
            Assert.Equal("$1.99", game.Text("diamond_330/price"));

            game.Run("click diamond_60");
            Assert.Equal(Refused, game.Text("Shop/bg/tip"));
            // The diamonds stay at the starting 100, so a refused purchase grants nothing.
            Assert.Equal("100", game.Text("currency/diamond/Text"));
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void TheFirstPurchasePackShowsItsContentsAndTheStoreRefusesIt()
        {
            var game = Game.Home();
            game.Run("click FirstBuy");
            Assert.Equal("5000", game.Text("FirstPurchase/bg/gold/Text"));
            Assert.Equal("300", game.Text("FirstPurchase/bg/diamond/Text"));
            Assert.Equal("$2.99", game.Text("Button_buy/Text"));

            game.Run("click Button_buy");
            Assert.Equal(Refused, game.Text("FirstPurchase/bg/tip"));
            game.Run("click Button_close");
            Assert.Contains("HomeSceneMainMenuView/FirstBuy ", game.Screen);
            Assert.Equal(1000, StrategyGameData.Instance.profile.Gold);
            // With the pack refused, the FirstBuy button stays on the home menu and the key that
            // ends the offer is not set.
            Assert.False(PlayerPrefs.HasKey(KeyCenter.FIRST_PURCHASE_IS_OVER));
        }

        [Fact]
        public void APaidPurchaseAddsItsDiamondsAndThePaidPackIsGrantedOnce()
        {
            var game = Game.Home();
            UnityPurchasing.Paid = true;
            try
            {
                game.Run("click currency/diamond", "click diamond_330", "click Button_close");
                // The starting 100 diamonds plus the 330 pack give 430.
                Assert.Equal("430", game.Text("currency/diamond/Text"));

                game.Run("click FirstBuy", "click Button_buy");
            }
            finally
            {
                UnityPurchasing.Paid = false;
            }
            // The pack adds 5000 gold to 1000 for 6000 and 300 diamonds to 430 for 730. After that
            // its home button is gone and its key is stored.
            Assert.Equal("6000", game.Text("currency/coin/Text"));
            Assert.Equal("730", game.Text("currency/diamond/Text"));
            Assert.DoesNotContain("FirstBuy", game.Screen);
            Assert.True(PlayerPrefs.HasKey(KeyCenter.FIRST_PURCHASE_IS_OVER));
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void SigningInAddsTheDaysRewardOnce()
        {
            var game = Game.Home();
            game.Run("click signin");
            Assert.Equal("Day 7", game.Text("day7/day"));
            Assert.Equal("1000", game.Text("day7/gold"));
            Assert.Equal("", game.Text("Signin/bg/time"));

            game.Run("click Button_claim");
            // The first claim raises gold from 1000 to 1200. The timer text, empty before the
            // claim, now counts down to the next reward.
            Assert.Equal("1200", game.Text("currency/coin/Text"));
            Assert.Contains("day1/claimed", game.Screen);
            Assert.StartsWith("Next reward in ", game.Text("Signin/bg/time"));
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void AClaimBeforeThePeriodIsRefusedWithTheTimeLeftAndAllowedAfterIt()
        {
            var game = Game.Home();
            game.Run("click signin", "click Button_claim");
            // Moving the clock to ten seconds short of one day (86400 seconds) puts the next claim
            // inside the waiting period. The claim shows the 10 seconds left and pays nothing.
            TimeManager.Instance.TimeStamp += 86400 - 10;
            game.Run("click Button_claim");
            Assert.Equal("Next reward in 00:00:10", game.Text("Signin/bg/time"));
            Assert.Equal(1200, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(100, StrategyGameData.Instance.profile.Diamond);

            TimeManager.Instance.TimeStamp += 10;
            game.Run("click Button_claim");
            // After the full day the next claim pays 10 diamonds, taking 100 to 110.
            Assert.Equal(110, StrategyGameData.Instance.profile.Diamond);
        }

        [Fact]
        public void TheLastDayEndsTheSignInAndHidesItsHomeButton()
        {
            var game = new Game(before: () =>
            {
                PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1);
                // With the continued periods preset to 5, this claim ends the sign-in. It pays
                // 1000 gold for a total of 2000, sets dailygiftend to 1 and removes the sign-in
                // button.
                PlayerPrefs.SetInt("DailyGift_continue_periods", 5);
            });
            game.Run("click signin", "click Button_claim");
            Assert.Equal(2000, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("dailygiftend"));
            Assert.DoesNotContain("HomeSceneMainMenuView/signin", game.Screen);
        }
    }
}
