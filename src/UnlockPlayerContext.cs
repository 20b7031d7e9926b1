/*
 * Opens the unlock-player view. The constructor that takes an item stores it in csi and publishes
 * itself as Instance and the item's CharacterId as the static ID.
 */
using UnityEngine;
using ZendaRa;

public class UnlockPlayerContext : BaseContext
{
    public static UnlockPlayerContext Instance;
    public CharacterSelectItem csi;
    public static string ID;

    public UnlockPlayerContext() : base(new UIType("View/Common/UnlockPlayerView"))
    {
    }
    public UnlockPlayerContext(CharacterSelectItem csi) :base (new UIType("View/Common/UnlockPlayerView"))
    {
        Instance = this;
        this.csi = csi;
        ID = csi.CharacterId;
    }
}
