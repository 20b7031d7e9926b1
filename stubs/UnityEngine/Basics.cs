// Stand-in for the Unity engine's Time, Input, Application, Screen and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            // Unity keeps fixedDeltaTime as a set physics step (0.02 by default) that does not
            // depend on frame length; this stub overwrites it every frame with the scaled frame
            // time, so it always equals deltaTime.
            fixedDeltaTime = deltaTime;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The host sets what the player presses; a key or button "down" lasts one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition;

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }

        public static void PressKey(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            mouseHeld = mouseDown = true;
        }

        public static void ReleaseMouse()
        {
            mouseHeld = false;
            mouseUp = true;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = mouseUp = false;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever reported here; Unity also reports the right and middle buttons
            // as 1 and 2.
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
        OSXPlayer
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier = "com.zendara.warrior";
        public static bool isQuitting { get; private set; }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, while Unity reports the platform the player
            // actually runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "zendara-warrior");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it with the system's handler.
            Debug.Log("open " + url);
        }

        public static void Quit()
        {
            // Only sets the flag and logs; Unity shuts the running player down.
            isQuitting = true;
            Debug.Log("quit");
        }
    }

    public static class Screen
    {
        public static int width = 1370;
        public static int height = 768;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        public static Action<string> sink = Console.WriteLine;

        public static void Log(object message)
        {
            sink(message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            sink("Warning: " + message);
        }

        public static void LogError(object message)
        {
            sink("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            sink("Exception: " + exception);
        }
    }
}
