/*
 * Static helpers: the main camera's world x range across the screen, and rate and email actions
 * that only write a log line and open nothing.
 */
using UnityEngine;

namespace ZendaRa
{
    public static class Utility
    {
        // 屏幕宽高比
        public static float DeviceAspect { get; set; }

        /// <summary>
        /// World x of the left (x) and right (y) screen edges, seen by the main camera.
        /// </summary>
        public static Vector2 GetScreenWidthLimit()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                Debugx.LogWarning("GetScreenWidthLimit: no main camera");
                // Both edges become 0 when there is no main camera, so callers get a zero-width
                // range.
                return Vector2.zero;
            }
            // Both edges use screen y 0 and z 0; with an orthographic camera the x result does not
            // depend on those values.
            float left = camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
            float right = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
            return new Vector2(left, right);
        }

        public static void RateUs()
        {
            Debug.Log("open https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        public static void SendEmail(string address)
        {
            Debug.Log("open mailto:" + address);
        }
    }
}
