/*
 * Base type for screen contexts; each holds the UIType of its view.
 */
namespace ZendaRa
{
    // 界面上下文，入栈时打开对应界面
    public abstract class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
