/*
 * Opens the confirmation dialog by loading the view prefab at the given resource path.
 */
using UnityEngine;

public class AcitivityConfirmContext : ZendaRa.BaseContext
{
    public AcitivityConfirmContext() : base(new ZendaRa.UIType("View/Common/AcitivityConfirmView"))
    {

    }
}
