using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    // 存取时间戳功能； 
    // 调整系统时间，定时圬能瞎做假（系统不可信）； 
    // 后台服务器判断会有网络延迟（服务器不可信）；
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class ClaimTimerHelper : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null when no instance exists.
        /// </summary>
        public static ClaimTimerHelper Instance;

        private Dictionary<string, ClaimTimerObject> timerDic;
        private bool isInit = false;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public ClaimTimerObject GetClaimTimer(string type)
        {
            // Timers are built on the first lookup, not in Awake, and Init runs only once for each
            // timer during the life of this component.
            if (!isInit)
            {
                timerDic = new Dictionary<string, ClaimTimerObject>();

                ClaimTimerObject[] arr = ZendaRaData.Instance.claimTimerArray;

                int len = arr.Length;

                for (int i = 0; i < len; ++i)
                {
                    ClaimTimerObject obj = arr[i];

                    string name = obj.timerName;

                    // When names repeat, the first timer is kept; later ones are logged and
                    // skipped without Init.
                    if (timerDic.ContainsKey(name))
                    {
                        Debugx.Log("Timer已经被添加，类型：" + name);
                        continue;
                    }
                    arr[i].Init();

                    timerDic.Add(name, arr[i]);
                }

                isInit = true;
            }

            if (timerDic.ContainsKey(type))
            {
                return timerDic[type];
            }
            else
            {
                Debugx.Log("类型：" + type + " 不存在");
                // Unknown names give null, so callers must check the result before using it.
                return null;
            }
        }
    }
}
