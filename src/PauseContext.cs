/*
 * Context that opens the pause view from the "View/Common/Pause" UI path.
 */
using UnityEngine;
using ZendaRa;

public class PauseContext : BaseContext {

    public PauseContext()
        : base(new UIType("View/Common/Pause")){

    }
    
}
