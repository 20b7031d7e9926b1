/*
 * Opens the home scene's dialogs with Game commands and checks their screens, the log lines they
 * leave, the profile and PlayerPrefs. The tests cover settings, quitting, the rate-us prompt, ad
 * tickets, the ads-off reward and the diamond-to-gold exchange. Several of them restart the home
 * to see that a choice outlives the run.
 */
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class DialogsTests
    {
        static StrategyGameProfile Profile
        {
            get { return StrategyGameData.Instance.profile; }
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundOffForTheNextStartAndOpenTheStoreAndMail()
        {
            var game = Game.Home();
            game.Run("click btn_setting", "click Button_music", "click Button_sound", "click Button_rate", "click Button_suggestion");
            Assert.Equal("Music: Off", game.Text("Button_music/Text"));
            Assert.Equal("Sound: Off", game.Text("Button_sound/Text"));
            // The rate and suggestion buttons are checked only through the open lines they log.
            Assert.True(game.Logged("open https://play.google.com/store/apps/details?id="));
            Assert.True(game.Logged("open mailto:dev@example.com"));
            game.Run("click Button_close");
            Assert.DoesNotContain("UIRoot/Setting", game.Screen);

            game = game.RestartHome();
            game.Run("click btn_setting");
            // After a restart music must still be off: its button shows the off sprite and the
            // home music is never played.
            Assert.Contains("Button_music/musicOff <musicOff>", game.Screen);
            Assert.Equal("Sound: Off", game.Text("Button_sound/Text"));
            Assert.False(game.Logged("play homebg"));
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void EscapeAsksToQuitAndCancelClosesTheDialogAgainAndAgain()
        {
            var game = Game.Home();
            game.Run("key Escape");
            Assert.Equal("Exit the game?", game.Text("QuitGameView/bg/Text"));
            game.Run("click cancel");
            Assert.DoesNotContain("QuitGameView", game.Screen);
            game.Run("key Escape");
            Assert.Contains("QuitGameView/bg/confirm", game.Screen);
        }

        [Fact]
        public void AfterFourDailyClaimsTheHomeAsksForARatingUntilTheTickSaysNoMore()
        {
            // The prefs are set before the game starts, so the home opens for a returning player
            // with four daily claims in a row, and RateUsView comes up at once.
            var game = new Game(before: () =>
            {
                PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1);
                PlayerPrefs.SetInt("DailyGift_continue_periods", 4);
            });
            // Confirm opens the store page. The tick stores 0 under the allow-rate key, so the
            // prompt stays away after the restart below.
            game.Run("click RateUsView/bg/confirm", "click checkTick");
            Assert.True(game.Logged("open https://play.google.com/store/apps/details?id="));
            Assert.Contains("checkTick/duihao", game.Screen);
            Assert.Equal(0, PlayerPrefs.GetInt(ZendaRaFramework.KEY_ALLOW_RATE_US));
            game.Run("click RateUsView/bg/cancel");
            Assert.DoesNotContain("RateUsView", game.Screen);

            game = game.RestartHome();
            Assert.DoesNotContain("RateUsView", game.Screen);
        }

        [Fact]
        public void WatchingAnAdGivesATicketFromTheCounterAndFromTheTip()
        {
            var game = Game.Home();
            game.Run("click currency/ads");
            // One ad from the counter gives one ticket, from a start of none.
            Assert.Equal(1, Profile.AdsCount);
            Assert.Equal("1", game.Text("currency/ads/Text"));

            // what a ButtonAds does when its price is more than the tickets held
            ContextManager.Instance.Push(new CommonTipContext("20", true));
            Assert.Equal("Not enough ad tickets. Watch an ad to get one?", game.Text("bg/bg/decribe"));
            Assert.DoesNotContain("Button_confirm", game.Screen);
            // Button_ads gives a ticket and closes the tip, taking the count from 1 to 2.
            game.Run("click Button_ads");
            Assert.Equal("2", game.Text("currency/ads/Text"));
            Assert.DoesNotContain("CommonTipView", game.Screen);
        }

        [Fact]
        public void TheAdsRewardTurnsAdsOffAndItsButtonComesBackAfterTheInterval()
        {
            var game = Game.Home();
            game.Run("click adsReward/Button", "click Button_ads");
            // The reward sets the in-memory flag and the DONT_SHOW_ADS key, and hides its own
            // button.
            Assert.True(PluginManager.Instance.AdsDisable);
            Assert.True(PlayerPrefs.HasKey("DONT_SHOW_ADS"));
            Assert.DoesNotContain("adsReward/Button", game.Screen);

            // After 300 seconds and a trip through the settings dialog the button is shown again.
            // The flag itself stays set after a restart.
            game.Run("wait 300", "click btn_setting", "click Button_close");
            Assert.Contains("adsReward/Button", game.Screen);
            game.RestartHome();
            Assert.True(PluginManager.Instance.AdsDisable);
        }

        [Fact]
        public void TwoExchangesTradeDiamondsForGoldAndEachCloseLandsBackOnTheExchange()
        {
            var game = Game.Home();
            game.Run("click activity");
            int gold = Profile.Gold;
            for (int i = 1; i <= 2; i++)
            {
                game.Run("click Button_exchange", "click Button_right");
                // Each exchange costs 10 diamonds: 90 are left after the first, 80 after the
                // second, and 80 is read back after the restart.
                Assert.Equal(100 - 10 * i, Profile.Diamond);
                // The gold shown as won must equal the profile's gain from this exchange.
                Assert.Equal((Profile.Gold - gold).ToString(), game.Text("gold/Image/Text"));
                gold = Profile.Gold;
                // CongratulationView closes, AcitivityConfirmView pops itself in OnResume, AcitivityView resumes
                game.Run("click bg/Button");
                Assert.Contains("AcitivityView/bg/Button_exchange", game.Screen);
                Assert.DoesNotContain("AcitivityConfirmView", game.Screen);
            }
            game.Run("click Button_close");
            Assert.DoesNotContain("AcitivityView", game.Screen);
            Assert.Equal(gold.ToString(), game.Text("currency/coin/Text"));

            game = game.RestartHome();
            Assert.Equal(gold.ToString(), game.Text("currency/coin/Text"));
            Assert.Equal("80", game.Text("currency/diamond/Text"));
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void TheGoldWonLiesInTheRangeOfTheTierDrawn()
        {
            var game = Game.Home();
            var tiers = StrategyGameData.Instance.diamond2GoldDataConfig.diamond2GoldDataList;
            game.Run("click currency/coin");
            for (int i = 0; i < 10; i++)
            {
                int gold = Profile.Gold;
                game.Run("click Button_exchange", "click Button_right");
                // The tier drawn is found by the sprite name shown in gold/gold1.
                var tier = tiers.Find(t => game.Screen.Contains("gold/gold1 <" + t.goldImageName + ">"));
                // The range is taken as min inclusive and max exclusive, hence goldRandomMax - 1.
                Assert.InRange(Profile.Gold - gold, tier.goldRandomMin, tier.goldRandomMax - 1);
                game.Run("click Button_close");
            }
            // Ten exchanges at 10 diamonds each spend all 100.
            Assert.Equal(0, Profile.Diamond);
        }

        [Fact]
        public void TooFewDiamondsShowTheTipAndTakeNothingAndCancelReturnsToTheExchange()
        {
            var game = Game.Home();
            // Nine diamonds are one short of the 10 an exchange costs.
            Profile.Diamond = 9;
            game.Run("click activity", "click Button_exchange", "click Button_right");
            Assert.Equal("Not enough diamonds! Go to the shop?", game.Text("NoDiamondTipView/bg/bg/decribe"));
            Assert.Equal(9, Profile.Diamond);
            Assert.Equal(1000, Profile.Gold);
            // Button_left cancels the tip and returns to the exchange without paying.
            game.Run("click Button_left");
            Assert.DoesNotContain("NoDiamondTipView", game.Screen);
            Assert.Contains("AcitivityView/bg/Button_exchange", game.Screen);
            Assert.Equal("", game.Errors);
        }
    }
}
