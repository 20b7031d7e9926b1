using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Object pools keyed by resource path. An object handed out keeps the parent and position its
    /// caller gives it; one given back is only deactivated and stays where it is, so a scene load
    /// destroys it with its scene and the pool skips it. ClearPool destroys the waiting objects and
    /// forgets every pool.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager instance;
        public static ResourceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ResourceManager();
                }
                return instance;
            }
        }

        private class Pool
        {
            public GameObject prefab;
            public int size;
            public Stack<GameObject> idle = new Stack<GameObject>();
        }

        // 池为空时的扩容方式
        private PoolInflationType inflationType = PoolInflationType.INCREMENT;
        private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

        private ResourceManager()
        {
        }

        /// <summary>
        /// Takes an object from the pool of path, filling the pool first: initialCount objects when
        /// it is new, then as inflationType says. Objects are Resources prefabs, or empty objects
        /// when createEmpty; each gets componentType (a PoolObject) if it lacks it, and its InitOnce
        /// runs once. Returns null when the prefab does not exist.
        /// </summary>
        public GameObject GetObjectFromPool(string path, bool autoActive = true, int initialCount = 1, Type componentType = null, bool createEmpty = false)
        {
            Pool pool = GetPool(path);
            GameObject go = TakeIdle(pool);
            if (go == null)
            {
                int count = 1;
                if (pool.size == 0)
                {
                    count = initialCount > 1 ? initialCount : 1;
                }
                else if (inflationType == PoolInflationType.DOUBLE)
                {
                    count = pool.size;
                }
                go = Create(path, pool, componentType, createEmpty);
                if (go == null)
                {
                    return null;
                }
                for (int i = 1; i < count; i++)
                {
                    GameObject extra = Create(path, pool, componentType, createEmpty);
                    if (extra == null)
                    {
                        break;
                    }
                    extra.GetComponent<PoolObject>().isPooled = true;
                    extra.SetActive(false);
                    pool.idle.Push(extra);
                }
            }
            go.GetComponent<PoolObject>().isPooled = false;
            go.SetActive(autoActive);
            return go;
        }

        public void ReturnObjectToPool(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            PoolObject poolObject = go.GetComponent<PoolObject>();
            if (poolObject == null || string.IsNullOrEmpty(poolObject.poolName))
            {
                // 不是对象池创建的物体
                UnityEngine.Object.Destroy(go);
                return;
            }
            if (poolObject.isPooled)
            {
                return;
            }
            poolObject.isPooled = true;
            go.SetActive(false);
            GetPool(poolObject.poolName).idle.Push(go);
        }

        public void ReturnTransformToPool(Transform t)
        {
            if (t == null)
            {
                return;
            }
            ReturnObjectToPool(t.gameObject);
        }

        public void ClearPool()
        {
            foreach (Pool pool in pools.Values)
            {
                foreach (GameObject go in pool.idle)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
            pools.Clear();
        }

        private Pool GetPool(string path)
        {
            Pool pool;
            if (!pools.TryGetValue(path, out pool))
            {
                pool = new Pool();
                pools.Add(path, pool);
            }
            return pool;
        }

        // 取出一个等待中的物体，跳过已随场景销毁的
        private GameObject TakeIdle(Pool pool)
        {
            while (pool.idle.Count > 0)
            {
                GameObject go = pool.idle.Pop();
                if (go != null)
                {
                    return go;
                }
            }
            return null;
        }

        private GameObject Create(string path, Pool pool, Type componentType, bool createEmpty)
        {
            GameObject go;
            if (createEmpty)
            {
                go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            }
            else
            {
                if (pool.prefab == null)
                {
                    pool.prefab = Resources.Load<GameObject>(path);
                }
                if (pool.prefab == null)
                {
                    Debugx.LogError("对象池资源不存在: " + path);
                    return null;
                }
                go = UnityEngine.Object.Instantiate(pool.prefab);
            }

            Type type = componentType ?? typeof(PoolObject);
            PoolObject poolObject = go.GetComponent(type) as PoolObject;
            if (poolObject == null)
            {
                poolObject = go.AddComponent(type) as PoolObject;
            }
            if (poolObject == null)
            {
                Debugx.LogError("对象池组件必须继承 PoolObject: " + type);
                UnityEngine.Object.Destroy(go);
                return null;
            }
            poolObject.poolName = path;
            poolObject.InitOnce();
            pool.size++;
            return go;
        }
    }
}
