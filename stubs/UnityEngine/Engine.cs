// Stand-in for the Unity engine's player loop: the scene's objects, the messages and the order of one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// In this stub every frame lasts exactly this long (1/45 s) in scaled time, unscaled time
        /// and realtimeSinceStartup alike; in Unity frame length follows the real elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 45f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool BuildingPrefab;
        internal static string pendingScene;

        // Modules that run in their own phase of the frame (physics, tweens).
        public static event Action Physics;
        public static event Action Tweens;
        public static event Action Resetting;

        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            live.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            BuildingPrefab = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.ClearCache();
            SceneManagement.SceneManager.activeScene = "";
            Resetting?.Invoke();
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => r.Alive).ToList();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return Roots().SelectMany(r => r.Tree()).ToList();
        }

        internal static void Register(Component c)
        {
            if (c.registered) return;
            c.registered = true;
            live.Add(c);
        }

        internal static List<Component> LiveComponents()
        {
            live.RemoveAll(c => !c.Alive);
            return live.ToList();
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Messages.Send(c, "Awake");
            if (c.Alive && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.enabledCalled = true;
            Messages.Send(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Messages.Send(c, "OnDisable");
        }

        static IEnumerable<GameObject> ActiveBranch(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                if (!child.gameObject.activeSelfFlag) continue;
                foreach (var g in ActiveBranch(child.gameObject)) yield return g;
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in ActiveBranch(go).ToList())
            {
                foreach (var c in g.components.ToList())
                {
                    if (!c.Alive || !g.activeInHierarchy) continue;
                    if (!c.awoken) Awaken(c);
                    else if (!(c is Behaviour b) || b.enabled) Enable(c);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in ActiveBranch(go).ToList())
            {
                foreach (var c in g.components.ToList())
                {
                    if (!c.awoken) continue;
                    Disable(c);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (var g in go.Tree().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c, active && g.activeInHierarchy);
                }
                foreach (var g in go.Tree().ToList()) g.destroyed = true;
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c.awoken) Disable(c);
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c.awoken) Messages.Send(c, "OnDestroy");
            c.destroyed = true;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return LiveComponents().OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled && b.awoken).ToList();
        }

        public static void Frame()
        {
            Time.Advance();
            foreach (var b in Running())
            {
                if (b.started || !b.Alive || !b.isActiveAndEnabled) continue;
                b.started = true;
                var result = Messages.Send(b, "Start");
                if (result is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            Call("Update");
            foreach (var b in LiveComponents().OfType<MonoBehaviour>().ToList())
            {
                foreach (var co in b.coroutines.ToList())
                {
                    if (!co.done && !co.AtEndOfFrame && co.Ready()) co.Resume();
                }
                b.coroutines.RemoveAll(co => co.done);
                if (b.gameObject.activeInHierarchy)
                {
                    foreach (var inv in b.invokes.Where(i => i.Value <= Time.time).ToList())
                    {
                        b.invokes.Remove(inv);
                        if (b.Alive) Messages.Send(b, inv.Key);
                    }
                }
            }
            Call("LateUpdate");
            // FixedUpdate and the physics step run exactly once per frame, after LateUpdate; Unity
            // runs them at fixed intervals before Update, zero or more times per frame.
            Call("FixedUpdate");
            Physics?.Invoke();
            foreach (var b in LiveComponents().OfType<MonoBehaviour>().ToList())
            {
                foreach (var co in b.coroutines.ToList())
                {
                    if (!co.done && co.AtEndOfFrame) co.Resume();
                }
            }
            Tweens?.Invoke();
            foreach (var pair in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.Build(name);
            }
            Input.EndFrame();
        }

        static void Call(string message)
        {
            foreach (var b in Running())
            {
                if (b.started && b.Alive && b.isActiveAndEnabled) Messages.Send(b, message);
            }
        }

        internal static void UnloadScene()
        {
            foreach (var root in roots.ToList())
            {
                if (!root.keepOnLoad) DestroyNow(root);
            }
            pendingDestroy.RemoveAll(p => !p.Key.Alive);
        }
    }

    static class Messages
    {
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> cache = new Dictionary<Tuple<Type, string>, MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            cache[key] = m;
            return m;
        }

        internal static object Send(Component c, string name)
        {
            return Call(c, name, null);
        }

        internal static object Call(Component c, string name, object arg)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
