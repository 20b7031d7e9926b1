using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Game clock and pause. TimeStamp is in seconds since the Unix epoch and keeps counting after it
    /// is set. Pausing sets Time.timeScale to 0; the bool overloads also pause or resume the music,
    /// so a view can stop the game and still be heard (StatsView: UnPause(true) then Pause(false)).
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class TimeManager : MonoBehaviour
    {
        public static TimeManager Instance;

        // Unix 纪元（本地时间），DateTime.Now 减去它即为时间戳
        public static DateTime TimeZeroPoint = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

        // 本帧的游戏时间，暂停时为 0
        public static float FrameTime
        {
            get { return Time.deltaTime; }
        }

        private int timeStamp;
        private float timeStampSetAt;

        public int TimeStamp
        {
            get
            {
                return timeStamp + (int)(Time.realtimeSinceStartup - timeStampSetAt);
            }
            set
            {
                timeStamp = value;
                timeStampSetAt = Time.realtimeSinceStartup;
            }
        }

        private bool isPaused;
        public bool IsPaused
        {
            get { return isPaused; }
        }

        // 未暂停时的时间缩放
        private float timeScale = 1f;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Pause()
        {
            isPaused = true;
            Time.timeScale = 0f;
        }

        public void Pause(bool pauseMusic)
        {
            Pause();
            if (pauseMusic && AudioManager.Instance != null)
            {
                AudioManager.Instance.PauseMusic(true);
            }
        }

        public void UnPause()
        {
            isPaused = false;
            Time.timeScale = timeScale;
        }

        public void UnPause(bool resumeMusic)
        {
            UnPause();
            if (resumeMusic && AudioManager.Instance != null)
            {
                AudioManager.Instance.PauseMusic(false);
            }
        }

        public void SetTimeScale(float scale)
        {
            timeScale = scale;
            if (!isPaused)
            {
                Time.timeScale = scale;
            }
        }
    }
}
