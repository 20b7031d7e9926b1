/*
 * Builds server requests; GetTimeStamp starts a WWW fetch of the configured server URL plus
 * "time", which the caller then waits on.
 */
using UnityEngine;

namespace ZendaRa
{
    // 服务器请求，通过 Singleton<WebServerConnecter>.Instance 访问
    public class WebServerConnecter
    {
        private WebServerConnecter()
        {
        }

        public WWW GetTimeStamp()
        {
            return new WWW(ZendaRaData.Instance.pluginManagerConfig.serverUrl + "time");
        }
    }
}
