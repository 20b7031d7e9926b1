/*
 * Pairs the HomeScene rate-us view's resource path with a context object.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class RateUsContext : BaseContext
{
    public RateUsContext() : base(new UIType("View/HomeScene/RateUsView"))
    {

    }
}
