// Stands in for the Chartboost plug-in: an ad is available once cached (and stays cached, as with auto-caching);
// a rewarded video shows at once and completes; interstitials and "more apps" pages only log.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string name;

        private CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public class Chartboost : UnityEngine.MonoBehaviour
    {
        private static readonly HashSet<string> cached = new HashSet<string>();

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheRewardedVideo(CBLocation location) { Cache("rewarded video", location); }
        public static bool hasRewardedVideo(CBLocation location) { return cached.Contains("rewarded video/" + location); }

        /// <summary>
        /// Unlike the plug-in, which reports completion only after the player has watched a cached
        /// video, this stub raises didCompleteRewardedVideo at once with reward 1, whether or not
        /// the location was cached.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            UnityEngine.Debug.Log("[chartboost] rewarded video at " + location + " shown and completed");
            var handler = didCompleteRewardedVideo;
            if (handler != null)
            {
                handler(location, 1);
            }
        }

        public static void cacheInterstitial(CBLocation location) { Cache("interstitial", location); }
        public static bool hasInterstitial(CBLocation location) { return cached.Contains("interstitial/" + location); }
        public static void showInterstitial(CBLocation location) { UnityEngine.Debug.Log("[chartboost] would show interstitial at " + location); }

        public static void cacheMoreApps(CBLocation location) { Cache("more apps", location); }
        public static bool hasMoreApps(CBLocation location) { return cached.Contains("more apps/" + location); }
        public static void showMoreApps(CBLocation location) { UnityEngine.Debug.Log("[chartboost] would show more apps at " + location); }

        private static void Cache(string kind, CBLocation location)
        {
            UnityEngine.Debug.Log("[chartboost] cache " + kind + " at " + location);
            cached.Add(kind + "/" + location);
        }
    }
}
