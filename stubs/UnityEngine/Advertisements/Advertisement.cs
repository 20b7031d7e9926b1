// Stands in for Unity Ads (UnityEngine.Advertisements): once initialised every placement is ready,
// and a video shows at once and finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        /// <summary>
        /// Initialisation completes within this call; Unity Ads initialises in the background, so
        /// isInitialized may still be false right after.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[unity ads] initialise game " + gameId + (testMode ? " (test mode)" : ""));
            isInitialized = true;
        }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[unity ads] show " + placementId + ": " + result);
            var callback = options == null ? null : options.resultCallback;
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
