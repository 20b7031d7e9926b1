/*
 * Defines a context tied to the "View/Common/AcitivityView" UI type.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class AcitivityContext : ZendaRa.BaseContext
{
    /// <summary>
    /// The context is fully configured by the base constructor alone.
    /// </summary>
    public AcitivityContext() : base(new ZendaRa.UIType("View/Common/AcitivityView"))
    {

    }
}
