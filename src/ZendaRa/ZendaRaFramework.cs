/*
 * Persistent framework singleton that boots the game. DoInitFramework loads the listed data assets
 * and calls Init on each. It then sets TimeManager's timestamp from the server or the local clock,
 * adds the manager components and raises loadEvent. On SUCCESS, InitGlobalValue reads the stored
 * rate-us setting and the DailyGift timer.
 */
using UnityEngine;
using System;
using System.Collections;

namespace ZendaRa{
	public class ZendaRaFramework : MonoBehaviour {

        /// <summary>
        /// Seconds. It is compared against accumulated Time.deltaTime, not a frame count.
        /// </summary>
        private const int NETWORK_TIMEOUT = 20;

        public static ZendaRaFramework Instance;
        [HideInInspector]
        public float progress;

        [Tooltip("使用服务器时间，发布的时候选中")]
        public bool useServerTime;
        private WWW wwwTime;
        public string[] gameDataToLoad;

        public static string KEY_ALLOW_RATE_US = "allow_rate_us";

        /// <summary>
        /// Replaces any existing instance. The prefab's own Awake then sets Instance to the new
        /// copy.
        /// </summary>
        public static ZendaRaFramework Create( string path )
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
                Instance = null;
            }

      		var prefab = Resources.Load<GameObject>(path);
            var frameworkObject = Instantiate(prefab);

            DontDestroyOnLoad(frameworkObject);
            return frameworkObject.GetComponent<ZendaRaFramework>();
        }

        private bool allowRateusPopup;
        public bool AllowRateusPopup{
            get{
                return allowRateusPopup;
            }
            // Persists the flag to PlayerPrefs as 1 or 0 on every assignment.
            set{
                if( value ){
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
                }else{
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 0);
                }
                allowRateusPopup = value;
            }
        }

		void Awake () {

            Instance = this;
            DontDestroyOnLoad (this.gameObject);
            //將遊戲幀數設置為45FPS
            Application.targetFrameRate = 45;
		}

		/// <summary>
		/// StartCoroutine runs until the coroutine's first yield, and SUCCESS is raised only after
		/// a later yield. Subscribing LoadEventSuccess afterwards therefore still catches it.
		/// </summary>
		void Start ()
		{

            StartCoroutine (DoInitFramework ());
            Utility.DeviceAspect = (float)Screen.width / Screen.height;
			loadEvent += LoadEventSuccess;
		}

		void LoadEventSuccess (LoadEvenetType eventType)
		{
			if (eventType == LoadEvenetType.SUCCESS) {
				ZendaRaFramework.Instance.InitGlobalValue ();
			} else if (eventType == ZendaRa.LoadEvenetType.NETWORK_TIMEOUT) {
			
			}
		}

		/// <summary>
		/// Defaults the stored flag to 1 on first run. Stored 0 forces the popup off. Otherwise the
		/// popup turns on only when DailyGift's ContinuePeriods is at least 4; with 3, the field
		/// keeps its previous value. The field is written directly, so PlayerPrefs is not rewritten
		/// here.
		/// </summary>
		public void InitGlobalValue(){
			
			if (!PlayerPrefs.HasKey (ZendaRaFramework.KEY_ALLOW_RATE_US)) {
				PlayerPrefs.SetInt (ZendaRaFramework.KEY_ALLOW_RATE_US, 1);
			}

			int allowRateus = PlayerPrefs.GetInt (ZendaRaFramework.KEY_ALLOW_RATE_US);
			if( allowRateus == 0 )
            {
				allowRateusPopup = false;
			}
			else
			{
				var dailyTimer = ClaimTimerHelper.Instance.GetClaimTimer("DailyGift");
				if( dailyTimer != null )
                {
                    if (dailyTimer.ContinuePeriods >= 4 )
                    {
                        allowRateusPopup = true;
                    }
				}
				else
                {
					Debugx.LogError("dailyTimer = null");
				}
			}
        }


		private bool notificationSwitch = false;
		public bool NotificationSwitch{
			get{
				return notificationSwitch;
			}
			set{
				notificationSwitch = value;
				if( notificationSwitch ){
					PlayerPrefs.SetInt("notification", 1);
				}
				else{
					PlayerPrefs.SetInt("notification", 0);
				}
				
			}
		}

		/// <summary>
		/// Notifications default to on when no preference has been stored yet.
		/// </summary>
		private void InitNotificationStatus(){
			if( !PlayerPrefs.HasKey("notification") ){
				PlayerPrefs.SetInt("notification", 1);
				notificationSwitch = true;
			}
			else{
				notificationSwitch = PlayerPrefs.GetInt("notification") == 0 ? false : true;
			}
		}

		/// <summary>
		/// Progress is read after each frame yield, so it lags the request by one frame.
		/// </summary>
		private IEnumerator GetLoadProgress( ) {
			while ( !wwwTime.isDone ) {
				yield return null;
				progress = wwwTime.progress;
			}
		}

		/// <summary>
		/// False before the time request has been created.
		/// </summary>
		public bool WWWTimeIsDown(){
			if( wwwTime != null ) {
				return wwwTime.isDone;
			}else{
				return false;
			}
		}

        public Action<LoadEvenetType> loadEvent;

        /// <summary>
        /// Data assets load one at a time in gameDataToLoad order, each awaited before its Init
        /// runs.
        /// </summary>
        IEnumerator DoInitFramework ()
		{
			foreach (var path in gameDataToLoad ) {
                var resourceRequest = Resources.LoadAsync(path);
                yield return resourceRequest;
                XJScriptableObject gameData = resourceRequest.asset as XJScriptableObject;
                gameData.Init();
            }
            Resources.UnloadUnusedAssets();
            var timeManager = gameObject.AddComponent<TimeManager>();
			if (useServerTime) {
				float networkTimer = 0;
				bool timeOut = false;
				wwwTime = Singleton<WebServerConnecter>.Instance.GetTimeStamp ();
                StartCoroutine(GetLoadProgress());

                // networkTimer sums frame times. At 45 FPS, about 0.022 s per frame, this takes
                // roughly 900 frames to pass 20 s.
                while (!wwwTime.isDone)
				{
					if (networkTimer > NETWORK_TIMEOUT) {
						timeOut = true;
						break;
					}
					networkTimer += Time.deltaTime;
					yield return null;
				}

				//超时
				if (timeOut) {
                    wwwTime.Dispose();
                    // This path, like the server-error one, ends the coroutine before any managers
                    // are added.
                    loadEvent(LoadEvenetType.NETWORK_TIMEOUT);
                    yield break;
				}

				//检查时间服务器返回状态
				if (!string.IsNullOrEmpty(wwwTime.error) || string.IsNullOrEmpty(wwwTime.text)) {
                    // 返回资料错误
                    wwwTime.Dispose();
                    loadEvent(LoadEvenetType.SERVER_ERROR);
                    yield break;
				}

                //解析数据
                var timeModel = JsonUtility.FromJson<WebDataModel.TimestampModel>(wwwTime.text);
				// When status is false, this falls back to whole seconds elapsed between
				// TimeManager.TimeZeroPoint and the local clock.
				if( timeModel.status ){
					timeManager.TimeStamp = timeModel.time;
				}else{
					//取系統時間
					timeManager.TimeStamp = Convert.ToInt32((DateTime.Now - TimeManager.TimeZeroPoint).TotalSeconds);
				}
			} else {
				//取系統時間
				timeManager.TimeStamp = Convert.ToInt32((DateTime.Now - TimeManager.TimeZeroPoint).TotalSeconds);
			}

            // Added only after TimeStamp is set, and only on paths that reach SUCCESS.
            gameObject.AddComponent<AudioManager>();
            gameObject.AddComponent<ClaimTimerHelper>();
            gameObject.AddComponent<PluginManager>();
            gameObject.AddComponent<GuideManager>();
            gameObject.AddComponent<ChartboostSDK.Chartboost>();
            gameObject.AddComponent<XJIAPManager>();

			// Waiting one frame lets the newly added components run their startup before listeners
			// hear SUCCESS.
			yield return new WaitForEndOfFrame ();
			if (loadEvent != null) {
                loadEvent(LoadEvenetType.SUCCESS);
                Debugx.Log("SUCCESS");
            }
		}
	}
}
