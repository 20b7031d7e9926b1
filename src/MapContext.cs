/*
 * Builds a context tied to the UI type at View/Common/MapView.
 */
using UnityEngine;

public class MapContext : ZendaRa.BaseContext
{
    public MapContext()
        : base(new ZendaRa.UIType("View/Common/MapView"))
    {

    }
}
