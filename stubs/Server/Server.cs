// Stand-in for the game's time server and online-config server, on this machine only:
// GET /time answers {"status":true,"time":<unix seconds>}; GET /onlineconfig/config.php?appkey=<key> answers
// the ad settings read from onlineconfig.json.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Server
{
    public static class StandInServer
    {
        public const string Address = "http://127.0.0.1:8787/";

        public static HttpListener Start(string configFile)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(Address);
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.WriteLine("[server] not started: " + e.Message);
                return null;
            }
            new Thread(() => Serve(listener, configFile)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, string configFile)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                var path = context.Request.Url.AbsolutePath;
                if (path == "/time")
                {
                    body = "{\"status\":true,\"time\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}";
                    Console.WriteLine("[server] time " + body);
                }
                else if (path == "/onlineconfig/config.php")
                {
                    body = File.ReadAllText(configFile).Trim();
                    Console.WriteLine("[server] config for " + context.Request.QueryString["appkey"] + ": " + body);
                }
                else
                {
                    context.Response.StatusCode = 404;
                    body = "";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "onlineconfig.json"));
            Console.WriteLine("[server] listening on " + Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
