/*
 * Pairs the common settings view's resource path with a context object.
 */
using UnityEngine;
using ZendaRa;

namespace ZendaRa {
    public class SettingContext : BaseContext
{
    public SettingContext() : base(new UIType("View/Common/Setting"))
    {
    }
}
}
