// Stand-in for the Unity engine's GameObject: components, activation, tags, layers and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        internal bool inScene;
        /// <summary>
        /// Each object here starts with a RectTransform, while Unity gives a new GameObject a plain
        /// Transform unless a RectTransform is asked for.
        /// </summary>
        Transform trans;

        /// <summary>
        /// Any string is stored here, while Unity throws when a tag is set that the project's tag
        /// list does not define.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Engine.BuildingPrefab)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            trans = new RectTransform();
            trans.Attach(this);
            components.Add(trans);
            if (!prefab) AttachToScene();
        }

        internal override bool Alive
        {
            get { return !destroyed; }
        }

        public Transform transform
        {
            get { return trans; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!inScene || destroyed) return false;
                for (var t = trans; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfFlag) return false;
                }
                return true;
            }
        }

        internal void AttachToScene()
        {
            if (isPrefab || inScene) return;
            bool wasActive = activeInHierarchy;
            foreach (var go in Tree())
            {
                go.inScene = true;
                foreach (var c in go.components) Engine.Register(c);
            }
            if (trans.parent == null) Engine.AddRoot(this);
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in trans.children.ToList())
            {
                foreach (var go in child.gameObject.Tree()) yield return go;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return trans;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Serialization.FillDefaults(c);
            components.Add(c);
            if (inScene) Engine.Register(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.Alive);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type && c.Alive);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && c.Alive).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && c.Alive).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeSelfFlag) yield break;
            yield return this;
            foreach (var child in trans.children.ToList())
            {
                foreach (var go in child.gameObject.Walk(includeInactive)) yield return go;
            }
        }

        /// <summary>
        /// Components on inactive ancestors are returned here too, while Unity's default form skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = trans; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = trans; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                Messages.Call(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.Roots())
                {
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        var t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                return null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag gives null here, while Unity throws for a tag that the project does not
        /// define.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        /// <summary>
        /// An undefined tag gives an empty array here, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, true);
            map[this] = copy;
            map[trans] = copy.trans;
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelfFlag = activeSelfFlag;
            copy.isPrefab = false;
            trans.CopyPlacementTo(copy.trans);
            foreach (var c in components)
            {
                if (c is Transform || !c.Alive) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in trans.children)
            {
                var childCopy = child.gameObject.CloneTree(map);
                childCopy.trans.SetParentRaw(copy.trans);
            }
            return copy;
        }
    }
}
