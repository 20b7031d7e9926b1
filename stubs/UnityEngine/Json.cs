// Stand-in for the Unity engine's JsonUtility and WWW (a real HTTP request, made to this machine only; while one
// is open, a frame lasts up to 1/45 s of real time, as on the phone, and the game's own timeout decides).
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return (T)Serialization.Convert(doc.RootElement, typeof(T), Resources.Reference);
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static int waitedFrame = -1;
        readonly Task<string> request;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            request = Fetch(url);
        }

        async Task<string> Fetch(string address)
        {
            try
            {
                using (var response = await client.GetAsync(address))
                {
                    var body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return body;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
                return "";
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get
            {
                if (request.IsCompleted || waitedFrame == Time.frameCount) return request.IsCompleted;
                waitedFrame = Time.frameCount;
                return request.Wait(TimeSpan.FromSeconds(Engine.FrameTime));
            }
        }

        /// <summary>
        /// Progress here is only 0 or 1, while Unity's WWW reports the share downloaded so far.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public string text
        {
            get { return isDone ? request.Result : ""; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>
        /// Dispose does nothing here, while Unity's WWW aborts a running request and frees it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
