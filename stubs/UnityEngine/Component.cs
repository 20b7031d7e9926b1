// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started, enabledCalled, registered;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        internal override bool Alive
        {
            get { return !destroyed && owner != null && !owner.destroyed; }
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner?.transform; }
        }

        public override string name
        {
            get { return !ReferenceEquals(owner, null) ? owner.name : base.name; }
            set { if (!ReferenceEquals(owner, null)) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return owner.tag == value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return owner.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return owner.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    if (value) Engine.Enable(this);
                    else Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        /// <summary>
        /// Unity refuses with an error when the object is inactive; this stub starts the routine
        /// anyway and runs it at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine, null);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            // If no method has this name, the call gives null and the Coroutine constructor marks
            // it done, so nothing runs and nothing is logged; Unity reports an error that the
            // coroutine could not be started.
            var routine = (IEnumerator)Messages.Call(this, methodName, value);
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines) if (co.methodName == methodName) co.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines) if (co.routine == routine) co.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Key == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.Key == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
