/*
 * Subclass of BaseContext whose only addition is a fixed UI path.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FightViewContext : BaseContext
{
    /// <summary>
    /// Same pattern as FightTestContext, differing only in this path.
    /// </summary>
    public FightViewContext() : base(new UIType("View/Common/FightView"))
    {
    }
}
