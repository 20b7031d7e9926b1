/*
 * Subclass of BaseContext whose only addition is a fixed UI path.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FightTestContext : BaseContext
{
    /// <summary>
    /// Path names the test fight view under FightScene.
    /// </summary>
    public FightTestContext() : base(new UIType("View/FightScene/FightViewTest"))
    {
    }
}
