/*
 * Drives the home scene with Game command strings (tap, click, wait) and checks the screen text,
 * the profile's gold and diamonds, and the character and attack data in StrategyGameData. The
 * paths covered are unlocking a character, upgrading a character, upgrading the core and the magic
 * lab, each paid for once; one test tries every unlock with too little money. Several tests call
 * RestartHome and read the data again, so a value kept only in memory fails there. The tests
 * expect a fresh profile of 1000 gold and 100 diamonds.
 */
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class CharactersTests
    {
        /// <summary>
        /// Reads the entry straight from the shared singleton. After RestartHome it returns what
        /// the restarted game holds for that id, which is how the tests check that data was saved.
        /// </summary>
        static CharacterData Character(string id)
        {
            return StrategyGameData.Instance.characterDataConfig.characterDataDictionary[id];
        }

        [Fact]
        public void ALockedCharacterOnTheScrollIsUnlockedWithGoldAndStaysUnlocked()
        {
            var game = Game.Home();
            game.Run("tap 101");
            // The three prices for character 101 are 500 gold, 50 diamonds or 3 ad tickets.
            Assert.Equal("500", game.Text("101/Canvas/goldunlock/coinText"));
            Assert.Equal("50", game.Text("101/Canvas/diamondunlock/coinText"));
            Assert.Equal("3", game.Text("101/Canvas/adsunlock/coinText"));

            game.Run("click 101/Canvas/goldunlock/goldunlock", "wait 2");
            // Gold falls from the starting 1000 to 500, by the gold price shown above.
            Assert.Equal("500", game.Text("currency/coin/Text"));
            Assert.Equal("LV:1", game.Text("101/Canvas/Image/level"));
            // Once the character is unlocked its gold button is gone, and the embattle entry gets
            // a red point.
            Assert.DoesNotContain("101/Canvas/goldunlock", game.Screen);
            Assert.Contains("embattle/redpoint", game.Screen);

            game = game.RestartHome();
            Assert.True(Character("101").Unlock);
            Assert.Equal("LV:1", game.Text("101/Canvas/Image/level"));
            // Errors is passed as the failure message, so a failing run prints what was logged.
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void TooLittleMoneyOpensTheTipAndPaysNothing()
        {
            var game = Game.Home();
            game.Run("tap 105", "click 105/Canvas/goldunlock/goldunlock");
            // Character 105 costs more gold than the 1000 held, so the tip offers a trade instead
            // of paying.
            Assert.Equal("Not enough gold! Trade diamonds for gold?", game.Text("CommonTipView/bg/bg/decribe"));
            game.Run("click Button_cancel", "click 105/Canvas/diamondunlock/diamondunlock");
            Assert.Equal("Not enough diamonds! Go to the shop?", game.Text("CommonTipView/bg/bg/decribe"));
            // 101 costs 3 ad tickets and none are held, so the tip offers an ad.
            game.Run("click Button_cancel", "tap 101", "click 101/Canvas/adsunlock/adsunlock");
            Assert.Contains("CommonTipView/bg/Button_ads", game.Screen);

            Assert.Equal(1000, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(100, StrategyGameData.Instance.profile.Diamond);
            Assert.False(Character("105").Unlock);
            Assert.False(Character("101").Unlock);
        }

        [Fact]
        public void ThePlayerInformationPageLeadsToTheCoreAndTheMagicLab()
        {
            // The entry mode is static and shared by all tests, so it is set back to none as soon
            // as the home scene has started with it.
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Character;
            var game = Game.Home();
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.none;
            Assert.Contains("UIRoot/PlayerInformationView/bg/core", game.Screen);

            game.Run("click bg/core");
            Assert.Contains("UIRoot/UpgradeCoreView", game.Screen);
            game.Run("click UpgradeCoreView/bg/Button_close", "click bg/magic");
            Assert.Contains("UIRoot/MagicLabView", game.Screen);
            game.Run("click MagicLabView/Close", "click PlayerInformationView/bg/Button_close");
            Assert.DoesNotContain("PlayerInformationView", game.Screen);
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void TheCoreIsUpgradedTwiceAndItsHpRisesByTheGrowData()
        {
            var game = Game.Home();
            // The preview shows the core's hp at this level and the next: 1000 now, 1400 after.
            game.Run("click playerInfo/icon", "click bg/core");
            Assert.Equal("1000", game.Text("upgrade_before/Live/Text"));
            Assert.Equal("1400", game.Text("upgrade_after/Live/Text"));

            // Two diamond upgrades spend all 100 diamonds. The label then shows LV.3 and hp reads
            // 1600.
            game.Run("click diamond/ButtonUP_Unlock (2)", "click diamond/ButtonUP_Unlock (2)");
            Assert.Equal(0, StrategyGameData.Instance.profile.Diamond);
            Assert.Equal("LV.3", game.Text("UpgradeCoreView/bg/LV"));
            Assert.Equal("1600", game.Text("upgrade_before/Live/Text"));
            Assert.Equal(1600, Character("998").hp);

            game = game.RestartHome();
            // The stored Level is one below the label, so LV.3 on screen is Level 2.
            Assert.Equal(2, Character("998").Level);
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void AtTheCoresTopLevelTheButtonsShowMax()
        {
            var game = Game.Home();
            // The core starts at Level 8 with enough gold for one upgrade. After it, Level 9 shows
            // as LV.10, the top level, with 3000 hp.
            Character("998").Level = 8;
            StrategyGameData.Instance.profile.Gold = 2000;
            game.Run("click playerInfo/icon", "click bg/core", "click gold/ButtonUP_Unlock");
            Assert.Equal(9, Character("998").Level);
            Assert.Equal("LV.10", game.Text("UpgradeCoreView/bg/LV"));
            Assert.Equal("3000", game.Text("upgrade_before/Live/Text"));

            // Reopened at the top level, the core page must show Max level on a disabled diamond
            // button and no gold button.
            game.Run("click UpgradeCoreView/bg/Button_close", "click bg/core", "wait 0.1");
            Assert.Equal("Max level", game.Text("diamond/ButtonUP_Unlock (2)/Text (1)"));
            Assert.Contains("diamond/ButtonUP_Unlock (2) [button off]", game.Screen);
            Assert.DoesNotContain("gold/ButtonUP_Unlock", game.Screen);
            Assert.Equal("3000", game.Text("upgrade_before/Live/Text"));
        }

        [Fact]
        public void TheUnlockPageShowsTheStatsAndModelAndUnlocks()
        {
            var game = Game.Home();
            // The first tap on a locked character shows its price row, as in the first test; the
            // second tap opens its unlock page with stats and model.
            game.Run("tap 101", "tap 101");
            Assert.Equal("12", game.Text("UnlockPlayerView/bg/attack/Text"));
            Assert.Equal("80", game.Text("UnlockPlayerView/bg/live/Text"));
            Assert.Equal("Archer: shoots from afar and can hit flying foes.", game.Text("UnlockPlayerView/bg/Image/Text"));
            Assert.NotNull(Play.Host.Find("Len/Stage/Mx-101(Clone)/Skeleton"));

            game.Run("click gold/ButtonUP_Unlock", "wait 2");
            Assert.DoesNotContain("UnlockPlayerView", game.Screen);
            Assert.True(Character("101").Unlock);
            Assert.Equal("LV:1", game.Text("101/Canvas/Image/level"));
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void AnUnlockedCharacterIsUpgradedFromTheScroll()
        {
            var game = Game.Home();
            game.Run("tap 100");
            // Character 100 is already unlocked, so the tap opens its upgrade page: hp 100 now,
            // 140 after.
            Assert.Equal("100", game.Text("upgrade_before/live/Text"));
            Assert.Equal("140", game.Text("upgrade_after/live/Text"));

            game.Run("click gold/ButtonUP_Unlock");
            // The gold upgrade costs 600: 1000 - 600 = 400.
            Assert.Equal(400, StrategyGameData.Instance.profile.Gold);
            Assert.Equal("LV.2", game.Text("UpgradePlayerView/bg/LV"));
            Assert.Equal("LV:2", game.Text("100/Canvas/Image/level"));

            game = game.RestartHome();
            // LV:2 on screen is stored as Level 1.
            Assert.Equal(1, Character("100").Level);
        }

        [Fact]
        public void TheMagicLabUnlocksAndUpgradesSkillsThatStayAfterARestart()
        {
            var game = Game.Home();
            game.Run("click playerInfo/icon", "click bg/magic", "click Skills/10006/Button");
            Assert.Equal("Locked", game.Text("Instruction/Level/Text"));
            game.Run("click GoldPay/Confirm");
            // Unlocking 10006 takes all 1000 gold and shows Lv.1. The lab entry on the information
            // page then gets a red point.
            Assert.Equal(0, StrategyGameData.Instance.profile.Gold);
            Assert.Equal("Lv.1", game.Text("Instruction/Level/Text"));
            Assert.Contains("PlayerInformationView/bg/magic/redpoint", game.Screen);

            game.Run("click Skills/10005/Button", "click DiamondPay/Confirm");
            // The diamond upgrade of 10005 costs 80 of the 100 diamonds and takes it to Lv.2,
            // which is stored as Level 1 after the restart.
            Assert.Equal(20, StrategyGameData.Instance.profile.Diamond);
            Assert.Equal("Lv.2", game.Text("Instruction/Level/Text"));

            game = game.RestartHome();
            var attacks = StrategyGameData.Instance.attackDataConfig.attackDataDictionary;
            Assert.True(attacks["10006"].Unlock);
            Assert.Equal(1, attacks["10005"].Level);
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void TheLabOpensOnAMagicAtItsTopLevelAndListsTheDatasLastAttack()
        {
            var game = Game.Home();
            var attacks = StrategyGameData.Instance.attackDataConfig;
            // With 10005 at Level 2 the lab opens on it at its top level, so the gold button reads
            // MAX.
            attacks.attackDataDictionary["10005"].Level = 2;
            // Removing 10014 and adding it back moves it to the end of attackDataList. The lab
            // must still give the list's last attack a cell.
            attacks.attackDataList.Remove(attacks.attackDataDictionary["10014"]);
            attacks.attackDataList.Add(attacks.attackDataDictionary["10014"]);
            game.Run("click playerInfo/icon", "click bg/magic");
            Assert.Equal("MAX", game.Text("GoldPay/Confirm/Text"));
            Assert.Contains("Skills/10014/Button", game.Screen);
        }
    }
}
