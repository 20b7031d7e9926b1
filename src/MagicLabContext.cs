/*
 * Context bound to the magic lab view prefab path, also declaring a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class MagicLabContext : BaseContext
{
    public static MagicLabContext Instance;
    public MagicLabContext() : base(new UIType("View/HomeScene/MagicLabView"))
    {

    }
}
