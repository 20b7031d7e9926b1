/*
 * Pairs the common sign-in view's resource path with a context object.
 */
using UnityEngine;
using ZendaRa;

public class SignContext : BaseContext
{
    public SignContext() : base(new UIType("View/Common/Signin"))
    {
    }
}
