/*
 * Context that opens the view at the UI type path View/Common/FirstPurchase.
 */
using ZendaRa;

public class FirstPurchaseContext : BaseContext
{
    public FirstPurchaseContext() : base(new UIType("View/Common/FirstPurchase"))
    {
    }
}
