/*
 * Context tying the win view to its UI prefab path.
 */
using ZendaRa;

public class WinContext : BaseContext
{
    public WinContext():base(new UIType("View/FightScene/WinView"))
    {

    }
}
