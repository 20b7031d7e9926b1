using UnityEngine;
using Firebase;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using ChartboostSDK;
using UnityEngine.Advertisements;  
using GooglePlayGames;

namespace ZendaRa
{
    [System.Serializable]
    public class PluginManagerConfig
    {
        [Header("umeng")]
        public string umengAppKey;
        public string umengPlatform;
        [Header("online parameter")]
        public string onlineConfigAppKey;  // 远程后台URL
        [Header("admob")]
        public string admobAndroidBannerAds;
        public string admobAndroidInterstitialAds;
        public string admobAndroidVideoAds;
        public string admobIosBannerAds;
        public string admobIosInterstitialAds;
        public string admobIosVideoAds;
        [Header("unity ads")]
        public string unityAndroidVideoAds;
        public string unityIosVideoAds;
        [Header("leaderboard")]
        public string androidLeaderBoardKey;
        public string iosLeaderBoardKey;
        [Header("开发者邮件")]
        public string developerEmail;
        public string serverUrl;  // 时间服务器地址，以 / 结尾
    }

    public class PluginManager : MonoBehaviour
    {
        public static PluginManager Instance;
        private static string ShowAdsKey = "DONT_SHOW_ADS";
        private const string SkipableVideoPlacement= "video";
        private const string RewardVideoPlacement = "rewardedVideo";
        public bool AdsDisable { get { return adsDisable; } }
        private bool adsDisable;
        private bool rewardBasedEventHandlersSet;
        private OnlineConfig onlineConfig; 
        private System.Action rewardVideoCallback;
        private InterstitialAd interstitial;
        private BannerView banner;
        private void Awake()
        {
            Instance = this;
        }
   

        // Use this for initialization
        void Start()
        {
            PluginManagerConfig config = ZendaRaData.Instance.pluginManagerConfig; 

            onlineConfig = new OnlineConfig();
            onlineConfig.url = config.serverUrl + "onlineconfig/config.php?appkey=";
            StartCoroutine(onlineConfig.Init(config.onlineConfigAppKey));

            if (PlayerPrefs.HasKey(ShowAdsKey))
            {
                adsDisable = true;
            }
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration playGamesConfig = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                .EnableSavedGames().Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(playGamesConfig);
            // 调试使用
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debugx.Log("You've successfully logged in");
                }
                else
                {
                    Debugx.Log("Login failed for some reason");
                }
            });

             Advertisement.Initialize(config.unityAndroidVideoAds, false);
              
            // 请求广告视频
            AdRequest request = new AdRequest.Builder().Build();
            RewardBasedVideoAd.Instance.LoadAd(request, config.admobAndroidVideoAds);
            // Chartboost缓存广告
            Chartboost.cacheRewardedVideo(CBLocation.Default);

            Chartboost.didCompleteRewardedVideo += (arg1, arg2) =>
            {
                if (rewardVideoCallback != null)
                {
                    rewardVideoCallback();
                    rewardVideoCallback = null;
                }
            };

            RewardBasedVideoAd.Instance.OnAdRewarded += (object sender, Reward e) =>
            {
                if (rewardVideoCallback != null)
                {
                    rewardVideoCallback();
                    rewardVideoCallback = null;
                }
            };

            string adunitId = config.admobAndroidInterstitialAds;
            interstitial = new InterstitialAd(adunitId);
            interstitial.OnAdLoaded += (object sender, System.EventArgs e) =>
            {
                interstitial.Show();
            };

            // Umeng 集成
            Umeng.Analytics.StartWithAppKeyAndChannelId(config.umengAppKey,config.umengPlatform);
        }

        public void RequestInterstitial(AdsPosition position)
        {
            if (adsDisable)
            {
                return;
            }
            AdsType adsType = AdsType.ADMOB;
            switch (position)
            {
                case AdsPosition.GameStart:
                    adsType = (AdsType)onlineConfig.StartAds;
                    break;
                case AdsPosition.GameMiddle:
                    if (Random.Range(0,100)> onlineConfig.MiddleAdsProp)
                    {
                        return;
                    }
                    adsType = (AdsType)onlineConfig.MiddleAds;
                    break;
                case AdsPosition.GameEnd:
                    adsType = (AdsType)onlineConfig.EndAds;
                    break;
            }
            switch (adsType)
            {
                case AdsType.ADMOB:
                    ShowAdmobAds();
                    break;
                case AdsType.CHARTBOOST:
                    if (Chartboost.hasInterstitial(CBLocation.Default))
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    else
                    {
                        Chartboost.cacheInterstitial(CBLocation.Default);
                        ShowAdmobAds();
                    }
                    break;
                case AdsType.MOREGAME:
                    if (Chartboost.hasMoreApps(CBLocation.Default))
                    {
                        Chartboost.showMoreApps(CBLocation.Default);
                    }
                    else
                    {
                        Chartboost.cacheMoreApps(CBLocation.Default);
                        ShowAdmobAds();
                    }
                    break;
                case AdsType.MIX:
                    int random = UnityEngine.Random.Range(0, 100);
                    if(random<= onlineConfig.MixAdsProp)
                    {
                        if (Chartboost.hasInterstitial(CBLocation.Default))
                        {
                            Chartboost.showInterstitial(CBLocation.Default);
                        }
                        else
                        {
                            Chartboost.cacheInterstitial(CBLocation.Default);
                            ShowAdmobAds();
                        }
                    }
                    else
                    {
                        ShowAdmobAds();
                    }
                    break;
            }
        }

        private void ShowAdmobAds()
        {
            // 请求广告资源
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        public void ShowBanner()
        {
            if (adsDisable || onlineConfig.ShowBanner==0)
            {
                return;
            }
             string adunitId = ZendaRaData.Instance.pluginManagerConfig.admobAndroidBannerAds;
            if (banner != null)
            { banner.Show(); }
            else
            {
                banner = new BannerView(adunitId, GoogleMobileAds.Api.AdSize.Banner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder().Build();
                banner.LoadAd(request);
            }

        }

        public void HideBanner()
        {
            if(banner!=null)
            {
                banner.Hide();
            }
        }

        public RewardVideoChanel AvailableRewardVideoChanel()
        {
            if (Advertisement.isInitialized && Advertisement.IsReady(RewardVideoPlacement))
            {
                return RewardVideoChanel.UNITY;
            }
            if (RewardBasedVideoAd.Instance.IsLoaded())
            {
                return RewardVideoChanel.ADMOB;
            }
            AdRequest request = new AdRequest.Builder().Build();
            RewardBasedVideoAd.Instance.LoadAd(request, ZendaRaData.Instance.pluginManagerConfig.admobAndroidVideoAds);
            if (Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                return RewardVideoChanel.CHARTBOOST;
            }
            return RewardVideoChanel.NONE;
        }

        public void ShowRewardAds(System.Action cb,RewardVideoChanel chanel=RewardVideoChanel.UNITY)
        {
            rewardVideoCallback = cb;
            if (Advertisement.IsReady(RewardVideoPlacement))
            {
                chanel = RewardVideoChanel.UNITY;
            }
            else if (RewardBasedVideoAd.Instance.IsLoaded())
            {
                chanel = RewardVideoChanel.ADMOB;
            }
            else if (Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                chanel = RewardVideoChanel.CHARTBOOST;

                AdRequest request = new AdRequest.Builder().Build();
                RewardBasedVideoAd.Instance.LoadAd(request, ZendaRaData.Instance.pluginManagerConfig.admobAndroidVideoAds);
            }

            switch (chanel)
            {
                case RewardVideoChanel.UNITY:
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = (result) =>
                    {
                        if (result == ShowResult.Finished)
                        {
                           
                            if(rewardVideoCallback != null)
                            {
                                cb();
                                options.resultCallback = null;
                                rewardVideoCallback = null;
                            }
                        }
                    };
                    Advertisement.Show(RewardVideoPlacement, options);
                    break;
                case RewardVideoChanel.ADMOB:
                    RewardBasedVideoAd.Instance.Show();
                    break;
                case RewardVideoChanel.CHARTBOOST:
                    Chartboost.showRewardedVideo(CBLocation.Default);
                    break;
            }
        }

        public void SetDontShowAds()
        {
            PlayerPrefs.SetInt(ShowAdsKey,0);
            adsDisable = true;
        }

        /// <summary>
        /// 展示排行榜
        /// </summary>
        public void ShowLeaderBoard()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(ZendaRaData.Instance.pluginManagerConfig.androidLeaderBoardKey);
        }



        /// <summary>
        /// 提交成绩
        /// </summary>
        /// <param name="score"></param>
        public void SubmitScore(int score)
        {
            string keyword = string.Empty;
#if UNITY_ANDROID
            keyword = ZendaRaData.Instance.pluginManagerConfig.androidLeaderBoardKey;
#endif
#if UNITY_IOS
            keyword = ZendaRaData.Instance.pluginManagerConfig.iosLeaderBoardKey;
#endif
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, keyword, (success) =>
                {
                    if (success)
                    {
                        Debugx.Log("Update Score Success");
                    }
                    else
                    {
                        Debugx.Log("Update Score Fail");
                    }
                });
            }
            }
        /// <summary>
        /// firebase事件统计
        /// </summary>
        public void LogEvent(string category,string action,string label,long value) {
            Parameter[] parameters = {
                  new Parameter("action", action),
                  new Parameter("lebel", label),
                  new Parameter("value", value)
                    };
            FirebaseAnalytics.LogEvent(category, parameters);
        }
        /// <summary>
        /// 统计游戏数据
        /// </summary>
        public void GameStatiscsData() {
        }

        #region IAP

        public void BuyProduct(string productId)
        {
            XJIAPManager.Instance.BuyProduct(productId);
        }

        #endregion
    }
}
