/*
 * Checks the start-up fetch of the online config against the local server held in Game.Server. A
 * normal start logs SUCCESS, a closed server logs SERVER_ERROR, and a listener that never answers
 * logs NETWORK_TIMEOUT. The failure tests restart the shared server in finally so later tests find
 * it running.
 */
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
            // The -1 default tells a stored 0 apart from a missing key. The absence of config_a
            // shows that a value equal to its default is not written.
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

        [Fact]
        public void WithAServerThatNeverAnswersTheStartReportsANetworkTimeout()
        {
            Game.Server.Close();
            // Listening on loopback port 8787 accepts connections but never reads from them or
            // replies.
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 8787);
            silent.Start();
            try
            {
                var game = new Game();
                game.Run("wait 17");
                Assert.True(game.Logged("NETWORK_TIMEOUT"));
                Assert.False(game.Logged("SERVER_ERROR"));
            }
            finally
            {
                silent.Stop();
                Game.Server = Game.StartServer();
            }
        }
    }
}
