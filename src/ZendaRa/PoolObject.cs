/*
 * Base component for pooled objects, holding Inspector-hidden pool name and pooled flag.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// An empty menu path keeps this class out of the Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    [DisallowMultipleComponent]
    //对象池脚本
    public class PoolObject : MonoBehaviour
    {
        [HideInInspector]
        public string poolName;

        [HideInInspector]
        public bool isPooled = false;

        // 在对象池进行初始化时调用一次。
        public virtual void InitOnce()
        {
        }
    }
}
