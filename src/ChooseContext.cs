/*
 * Binds the view path View/HomeScene/ChooseView to a context the ContextManager can push.
 */
using ZendaRa;
public class ChooseContext : BaseContext
{
    public ChooseContext() : base(new UIType(
        "View/HomeScene/ChooseView"
        )) { }
}
