/*
 * Context whose only content is the UI type View/FightScene/FailView.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FailContext : BaseContext
{
    public FailContext() : base(new UIType("View/FightScene/FailView"))
    {
    }
}
