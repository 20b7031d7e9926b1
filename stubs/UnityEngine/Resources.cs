// Stand-in for the Unity engine's Resources: JSON assets and prefabs under Resources/, blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only constructs the instance, where Unity's CreateInstance also sends Awake and
            // OnEnable to the new object.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Type[] art = { typeof(Sprite), typeof(Texture), typeof(Font), typeof(AudioClip), typeof(Material), typeof(RuntimeAnimatorController), typeof(Shader), typeof(Spine.Unity.SkeletonDataAsset) };
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache()
        {
            cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(root, path + ".json");
            if (type == typeof(TextAsset))
            {
                var text = new[] { file, Path.Combine(root, path + ".txt") }.FirstOrDefault(File.Exists);
                return text == null ? null : new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            }
            // When no JSON file exists, an art type gets a blank placeholder, where Unity's
            // Resources.Load returns null for a missing asset; the result is cached by path alone,
            // whatever type was asked for.
            if (!cache.TryGetValue(path, out var obj))
            {
                if (File.Exists(file)) obj = LoadFile(path, file);
                else if (art.Any(a => a.IsAssignableFrom(type))) obj = Placeholder(Path.GetFileName(path), type);
                cache[path] = obj;
            }
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(obj) ? obj : null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // Loads at once and hands back a request already marked done; Unity loads in the
            // background and sets isDone later.
            return new ResourceRequest { asset = Load(path), isDone = true };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and reports itself finished at once, unlike Unity, which frees
            // assets no longer referenced.
            return new AsyncOperation { isDone = true };
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type.IsAbstract || type == typeof(Object)) type = typeof(Sprite);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static Object LoadFile(string path, string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var json = doc.RootElement;
                if (json.TryGetProperty("$type", out var typeName))
                {
                    var type = TypeByName(typeName.GetString());
                    var asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = Path.GetFileName(path);
                    Serialization.Fill(asset, json, Reference);
                    Serialization.FillDefaults(asset);
                    Debug.Log("loaded " + path);
                    return asset;
                }
                return Prefabs.Build(json, Path.GetFileName(path))[0];
            }
        }

        // A string given for an object field: art names a placeholder, anything else a resource path.
        internal static object Reference(string value, Type type)
        {
            if (string.IsNullOrEmpty(value)) return null;
            if (art.Any(a => a.IsAssignableFrom(type)))
            {
                return File.Exists(Path.Combine(root, value + ".json")) ? Load(value, type) : Placeholder(Path.GetFileName(value), type);
            }
            return Load(value, type);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = typeof(Object).Assembly.GetTypes().Where(x => x.FullName == name || x.Name == name)
                .OrderBy(x => typeof(Object).IsAssignableFrom(x) ? 0 : 1).FirstOrDefault();
            if (t == null) throw new ArgumentException("no type " + name);
            return types[name] = t;
        }
    }

    internal static class Prefabs
    {
        // Builds the objects of a prefab (one root, key "") or a scene (one key a root); the objects get no messages yet.
        internal static List<GameObject> Build(JsonElement json, string rootName)
        {
            var objects = new Dictionary<string, GameObject>();
            var roots = new List<GameObject>();
            bool was = Engine.BuildingPrefab;
            Engine.BuildingPrefab = true;
            try
            {
                GameObject Make(string path)
                {
                    if (objects.TryGetValue(path, out var go)) return go;
                    int cut = path.LastIndexOf('/');
                    string name = path.Length == 0 ? rootName : path.Substring(cut + 1);
                    go = new GameObject(name);
                    objects[path] = go;
                    if (path.Length == 0 || rootName == null && cut < 0) roots.Add(go);
                    else go.transform.SetParentRaw(Make(cut < 0 ? "" : path.Substring(0, cut)).transform);
                    return go;
                }
                var entries = json.EnumerateObject().ToList();
                foreach (var entry in entries) Make(entry.Name);
                var filled = new List<KeyValuePair<Component, JsonElement>>();
                foreach (var entry in entries)
                {
                    var go = objects[entry.Name];
                    foreach (var prop in entry.Value.EnumerateObject())
                    {
                        var v = prop.Value;
                        switch (prop.Name)
                        {
                            case "#tag": go.tag = v.GetString(); break;
                            case "#layer": go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString()); break;
                            case "#active": go.activeSelfFlag = v.GetBoolean(); break;
                            case "#position": go.transform.localPosition = (Vector3)Serialization.Convert(v, typeof(Vector3), null); break;
                            case "#scale": go.transform.localScale = (Vector3)Serialization.Convert(v, typeof(Vector3), null); break;
                            default:
                                var c = go.AddComponent(Resources.TypeByName(prop.Name));
                                filled.Add(new KeyValuePair<Component, JsonElement>(c, v));
                                break;
                        }
                    }
                }
                object Resolve(string value, Type type)
                {
                    if (value == null || !value.StartsWith("@")) return Resources.Reference(value, type);
                    if (!objects.TryGetValue(value.Substring(1), out var target))
                    {
                        Debug.LogWarning("no object " + value + " in " + rootName);
                        return null;
                    }
                    if (type == typeof(GameObject) || type == typeof(Object)) return target;
                    return target.GetComponent(type);
                }
                foreach (var pair in filled)
                {
                    Serialization.FillDefaults(pair.Key);
                    Serialization.Fill(pair.Key, pair.Value, Resolve);
                }
            }
            finally
            {
                Engine.BuildingPrefab = was;
            }
            return roots;
        }
    }
}
