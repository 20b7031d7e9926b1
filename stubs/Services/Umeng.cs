// Stands in for Umeng Analytics: starting it is only logged.
namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            UnityEngine.Debug.Log("[umeng] start with app key " + appKey + ", channel " + channelId);
        }
    }
}
