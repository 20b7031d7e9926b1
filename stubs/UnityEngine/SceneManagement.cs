// Stand-in for the Unity engine's scene loading: a scene is a JSON file of its root objects in the host's scenes folder.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static string scenesFolder = Path.Combine(AppContext.BaseDirectory, "scenes");
        internal static string activeScene = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        // The old scene's objects go and the new scene is built at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        internal static void Build(string sceneName)
        {
            var file = Path.Combine(scenesFolder, sceneName + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            Engine.UnloadScene();
            activeScene = sceneName;
            Debug.Log("scene " + sceneName);
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var root in Prefabs.Build(doc.RootElement, null))
                {
                    foreach (var go in root.Tree()) go.isPrefab = false;
                    root.AttachToScene();
                }
            }
        }
    }
}
