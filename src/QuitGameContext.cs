/*
 * Pairs the HomeScene quit view's resource path with a context object.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class QuitGameContext : BaseContext
{
    public QuitGameContext() : base(new UIType("View/HomeScene/QuitGameView"))
    {

    }
}
