/*
 * Context objects that carry the view path and arguments for a pushed dialog; BuySlotContext also
 * publishes itself statically for its view.
 */
using UnityEngine;
using ZendaRa;

// Dialog显示传递的参数
public class BuyCoinContext : BaseContext
{
    public BuyCoinContext() : base(new UIType("View/Common/Shop")) { }

}

public class BuySlotContext : BaseContext
{
    public static BuySlotContext Instance;
    public FightCombatSlotType fightCombatSlotType;
    public string id;
    public BuySlotContext(FightCombatSlotType fightCombatSlotType, string id) : base(new UIType("View/HomeScene/BuySlotView"))
    {
        // Each new instance replaces the static one, so BuySlotView reads the latest arguments.
        Instance = this;
        this.fightCombatSlotType = fightCombatSlotType;
        this.id = id;
    }
}
