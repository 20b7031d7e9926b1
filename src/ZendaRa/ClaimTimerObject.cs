/*
 * Keeps one repeating reward timer, storing the last claim stamp and a claim count in PlayerPrefs
 * under keys built from timerName. Init must run first because it builds those keys and seeds the
 * stamp on first use. Refresh then checks whether period has passed, Claim sets the stamp to now
 * and raises the count, and GetTimeToClaim reports the remaining wait. All times come from
 * TimeManager.Instance.TimeStamp, and period must use the same unit.
 */
using UnityEngine;

namespace ZendaRa
{
    [System.Serializable]
    public class ClaimTimerObject
    {
        private static int SecondsOfDay = (60 * 60 * 24);

        private string keyTimeStamp;
        private string keyContinuePeriods;

        public string timerName;
        public int period;
        public bool startAvailable;

        private bool isReady;
        public bool IsReady { get { return this.isReady; } }

        private int continuePeriods;
        public int ContinuePeriods { get { return this.continuePeriods; } }

        public void Init()
        {
            keyTimeStamp = timerName + "_time_stamp";
            keyContinuePeriods = timerName + "_continue_periods";

            int currentTimeStamp = TimeManager.Instance.TimeStamp;

            if (!PlayerPrefs.HasKey(keyTimeStamp))
            {
                // Sign in the first place
                if (startAvailable)
                {
                    // Backdating by exactly period makes the first Refresh see interval equal to
                    // period, so the reward is ready at once.
                    PlayerPrefs.SetInt(keyTimeStamp, currentTimeStamp - period);
                }
                else
                {
                    // Stamping the current time makes the first claim wait a full period.
                    PlayerPrefs.SetInt(keyTimeStamp, currentTimeStamp);
                }
            }

            if (PlayerPrefs.HasKey(keyContinuePeriods))
            {
                continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
            }
            else
            {
                // -1 means nothing has been claimed yet, so the first Claim stores 0.
                continuePeriods = -1;
            }
        }

        public void Refresh()
        {
            int currentTimeStamp = TimeManager.Instance.TimeStamp;

            int last = PlayerPrefs.GetInt(keyTimeStamp);
            int interval = currentTimeStamp - last;

            // Example: with period 86400, last 1000 and now 87400, interval is 86400 and the timer
            // is ready.
            if (interval >= period)
            {
                isReady = true;
            }
            else
            {
                isReady = false;
            }

            if (PlayerPrefs.HasKey(keyContinuePeriods))
            {
                continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
            }
            else
            {
                continuePeriods = -1;
            }
        }

        public void Claim()
        {
            PlayerPrefs.SetInt(keyTimeStamp, TimeManager.Instance.TimeStamp);
            // Uses the in-memory count loaded by Init or Refresh, so two claims without a Refresh
            // in between write the same value.
            PlayerPrefs.SetInt(keyContinuePeriods, continuePeriods + 1);
        }

        public int GetTimeToClaim()
        {
            int currentTimeStamp = TimeManager.Instance.TimeStamp;

            int last = PlayerPrefs.GetInt(keyTimeStamp);

            int interval = currentTimeStamp - last;

            int result = period - interval;

            // Overdue timers give a negative result, which is reported as 0.
            return (result > 0 ? result : 0);
        }
    }
}
