/*
 * Context that opens the stats view from the "View/FightScene/StatsView" UI path.
 */
using UnityEngine;
using ZendaRa;

public class StatsContext : BaseContext {

    public StatsContext()
        : base(new UIType("View/FightScene/StatsView")) { 
    }
}
