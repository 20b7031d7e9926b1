/*
 * Keeps a stack of contexts and drives their views through BaseView's hooks. Push pauses the
 * current top before entering the new context; Pop exits the top before resuming the one beneath.
 * Views come from UIManager by the context's UIType and get InitOnce on first use. Clear drops
 * every context without calling any hook. PeekStackTopView throws on an empty stack.
 */
using System.Collections.Generic;

namespace ZendaRa
{
    // 界面栈：Push 暂停栈顶界面并进入新界面，Pop 退出栈顶界面并恢复下一个
    public class ContextManager
    {
        public static ContextManager Instance
        {
            get { return Singleton<ContextManager>.Instance; }
        }

        private Stack<BaseContext> contextStack = new Stack<BaseContext>();

        private ContextManager()
        {
        }

        private BaseView GetView(BaseContext context)
        {
            BaseView view = Singleton<UIManager>.Instance.GetView(context.ViewType);
            // InitOnce runs before any hook, with whichever context first reaches this view.
            if (!view.Initialized)
            {
                view.InitOnce(context);
            }
            return view;
        }

        public void Push(BaseContext nextContext)
        {
            if (contextStack.Count != 0)
            {
                BaseContext curContext = contextStack.Peek();
                GetView(curContext).OnPause(curContext);
            }
            // Pushed before OnEnter, so a push made inside OnEnter sees this context as the top
            // and pauses it.
            contextStack.Push(nextContext);
            GetView(nextContext).OnEnter(nextContext);
        }

        public void Pop()
        {
            if (contextStack.Count == 0)
            {
                return;
            }
            BaseContext curContext = contextStack.Pop();
            GetView(curContext).OnExit(curContext);
            if (contextStack.Count != 0)
            {
                BaseContext lastContext = contextStack.Peek();
                GetView(lastContext).OnResume(lastContext);
            }
        }

        public void Clear()
        {
            contextStack.Clear();
        }

        public string PeekStackTopView()
        {
            return contextStack.Peek().ViewType.Name;
        }
    }
}
