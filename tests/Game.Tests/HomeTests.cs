/*
 * Drives the home screen through the Game helper and checks its texts by path. It shows that the
 * currency counters follow the shared profile in StrategyGameData, and that a view closed and then
 * pushed again is built anew.
 */
using Xunit;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class HomeTests
    {
        [Fact]
        public void TheHomeMenuShowsTheLevelStatsAndCountersAndFollowsTheProfile()
        {
            var game = Game.Home();
            Assert.Equal("LV: 1", game.Text("playerInfo/icon/level"));
            Assert.Equal("0/100", game.Text("playerInfo/exp/Text"));
            Assert.Equal("25", game.Text("playerInfo/attacktext"));
            Assert.Equal("1000", game.Text("currency/coin/Text"));
            Assert.Equal("100", game.Text("currency/diamond/Text"));
            Assert.Equal("0", game.Text("currency/ads/Text"));

            // Changing the profile directly, with no click, is enough for the coin counter to read
            // 1000 + 50 = 1050.
            StrategyGameData.Instance.profile.Gold += 50;
            Assert.Equal("1050", game.Text("currency/coin/Text"));
        }

        [Fact]
        public void AViewDestroyedOnExitIsMadeAgainByTheNextPush()
        {
            var game = Game.Home();
            game.Run("click btn_setting", "click Button_close");
            Assert.DoesNotContain("Button_music", game.Screen);
            game.Run("click btn_setting");
            Assert.Contains("UIRoot/Setting/box_2/Button_music", game.Screen);
            Assert.Equal("", game.Errors);
        }
    }
}
