/*
 * Follows the game's start-up. The tests cover loading data, choosing the first scene from the
 * FIRST_ENTER_GAME key, keeping the profile across a restart, failing on a bad data path, and
 * starting the framework a second time. Restart starts the game again over the saved state, so
 * gold set before it is read back after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartLoadsTheDataAndGoesToTheFightThenLaterStartsGoHome()
        {
            var game = new Game();
            Assert.True(game.Logged("SUCCESS"), game.Errors);
            Assert.Equal("FightScene", SceneManager.GetActiveScene().name);

            // The callback runs before the second start, so the stored first-entry flag sends it
            // to HomeScene where the first start went to FightScene.
            var later = game.Restart(() => PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1));
            Assert.True(later.Logged("SUCCESS"), later.Errors);
            Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheProfileIsSavedAndReadBackOnTheNextStart()
        {
            var game = new Game();
            StrategyGameData.Instance.profile.Gold = 1234;

            game.Restart();
            Assert.Equal(1234, StrategyGameData.Instance.profile.Gold);
        }

        [Fact]
        public void AWrongDataPathStopsTheStartWithAnError()
        {
            var game = new Game(scene: "HomeScene");
            // A framework created by hand is pointed at a missing resource. One wait lets it try
            // the load, which throws NullReferenceException and never logs SUCCESS.
            var framework = ZendaRaFramework.Create("Prefab/Framework");
            framework.gameDataToLoad = new[] { "Data/Missing" };
            game.Run("wait 1");
            Assert.Contains("NullReferenceException", game.Errors);
            Assert.False(game.Logged("SUCCESS"));
        }

        [Fact]
        public void ASecondFrameworkStartKeepsTheProductKeysAndTheTextsWriteBackInFull()
        {
            var game = Game.Home();
            var product = ZendaRaData.Instance.iapProductDataList[0];
            string key = product.iapKey;
            ZendaRaFramework.Create("Prefab/Framework");
            game.Run("wait 1");
            // The product read before the second Create keeps the same iapKey after it.
            Assert.Equal(key, product.iapKey);

            var texts = SaveHelper.ReadData(Resources.Load<TextAsset>("Localization/EN").text, false);
            // Parsing EN, writing it back with ToString and parsing again must give equal
            // LanguageData, so the round trip loses no text.
            Assert.Equal(texts.LanguageData, SaveHelper.ReadData(texts.ToString(), false).LanguageData);
        }
    }
}
