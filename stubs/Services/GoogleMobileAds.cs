// Stands in for the Google Mobile Ads (AdMob) plug-in: a rewarded video is loaded at once and, when shown,
// rewards at once; interstitials and banners only log.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            UnityEngine.Debug.Log("[admob] load rewarded video " + adUnitId);
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
            {
                UnityEngine.Debug.Log("[admob] no rewarded video loaded");
                return;
            }
            // As with AdMob, a shown video is used up and must be loaded again before the next
            // Show.
            loaded = false;
            UnityEngine.Debug.Log("[admob] rewarded video shown and finished");
            var handler = OnAdRewarded;
            if (handler != null)
            {
                // Type and amount are fixed here; AdMob reports the ones set for the ad unit.
                handler(this, new Reward { Type = "reward", Amount = 1 });
            }
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        // The stand-in never loads an interstitial, so the handlers are not kept.
        public event EventHandler<EventArgs> OnAdLoaded { add { } remove { } }

        public void LoadAd(AdRequest request) { UnityEngine.Debug.Log("[admob] would load interstitial " + adUnitId); }
        public void Show() { UnityEngine.Debug.Log("[admob] would show interstitial " + adUnitId); }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        private readonly int width, height;

        private AdSize(int width, int height) { this.width = width; this.height = height; }

        public override string ToString() { return width + "x" + height; }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { UnityEngine.Debug.Log("[admob] would load banner " + adUnitId + " " + size + " at " + position); }
        public void Show() { UnityEngine.Debug.Log("[admob] would show banner " + adUnitId); }
        public void Hide() { UnityEngine.Debug.Log("[admob] would hide banner " + adUnitId); }
    }
}
