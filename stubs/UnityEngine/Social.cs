// Stands in for Unity's Social API (backed by Google Play Games on the phone): sign-in is refused
// and scores are not reported.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[social] score " + score + " for leaderboard " + board + " not reported");
            if (callback != null)
            {
                callback(false);
            }
        }

        public class LocalUser
        {
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[social] sign-in refused");
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}
