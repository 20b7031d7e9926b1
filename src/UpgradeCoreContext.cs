/*
 * Identifies the core-upgrade screen to the context system by its view path.
 */
using UnityEngine;
using ZendaRa;

public class UpgradeCoreContext : BaseContext
{
    public UpgradeCoreContext() : base(new UIType("View/Common/UpgradeCoreView"))
    {
    }
}
