/*
 * Base type for views managed by ContextManager; its lifecycle hooks are empty. A subclass that
 * overrides InitOnce must call base, or Initialized stays false and ContextManager calls InitOnce
 * again on every use.
 */
using UnityEngine;

namespace ZendaRa
{
    // 界面基类：InitOnce 每个实例只调用一次，其余为界面栈的生命周期
    public abstract class BaseView : MonoBehaviour
    {
        public bool Initialized { get; private set; }

        public virtual void InitOnce(BaseContext context)
        {
            Initialized = true;
        }

        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
