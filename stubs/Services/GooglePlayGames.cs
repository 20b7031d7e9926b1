// Stands in for the Google Play Games plug-in: it can be configured and activated, but has no account,
// so the leaderboard is refused.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public readonly bool savedGames;

        private PlayGamesClientConfiguration(bool savedGames) { this.savedGames = savedGames; }

        public class Builder
        {
            private bool savedGames;

            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(savedGames); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesPlatform() { }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            UnityEngine.Debug.Log("[play games] initialise" + (configuration.savedGames ? " with saved games" : ""));
        }

        /// <summary>
        /// Unlike the plug-in, this does not make the platform Unity's Social.Active and keeps no
        /// configuration; it only returns the shared instance.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Debug.Log("[play games] activate");
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Debug.Log("[play games] leaderboard " + leaderboardId + " refused: not signed in");
        }
    }
}
