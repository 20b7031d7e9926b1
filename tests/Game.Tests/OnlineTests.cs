using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OnlineTests
    {
        [Fact]
        public void TheStartStoresOnlyTheConfigValuesThatDifferFromTheDefaults()
        {
            var game = new Game();
            Assert.True(game.Logged("SUCCESS"), game.Errors);
            Assert.Equal(50, PlayerPrefs.GetInt("config_d"));
            Assert.Equal(0, PlayerPrefs.GetInt("config_f", -1));
            Assert.False(PlayerPrefs.HasKey("config_a"));
        }

        [Fact]
        public void WithTheServerStoppedTheStartReportsAServerError()
        {
            Game.Server.Close();
            try
            {
                var game = new Game();
                Assert.True(game.Logged("SERVER_ERROR"));
                Assert.False(game.Logged("SUCCESS"));
            }
            finally
            {
                Game.Server = Game.StartServer();
            }
        }
    }
}
