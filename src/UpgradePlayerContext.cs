/*
 * Describes the player-upgrade screen by its view path and carries the selected character item and
 * an upgrade callback for that view.
 */
using UnityEngine;
using ZendaRa;

public class UpgradePlayerContext : BaseContext
{
    public static UpgradePlayerContext Instance;
    public static string ID;
    public CharacterSelectItem csi;
    public System.Action<CharacterSelectItem> characterUpgradeEvent;

    public UpgradePlayerContext() : base(new UIType("View/Common/UpgradePlayerView"))
    {
        
    }
    /// <summary>
    /// Publishes itself as the static Instance and copies the item's CharacterId into static ID, so
    /// the latest context built overwrites both; the parameterless constructor sets neither.
    /// </summary>
    public UpgradePlayerContext(CharacterSelectItem csi,System.Action<CharacterSelectItem> characterUpgradeEvent) : base(new UIType("View/Common/UpgradePlayerView"))
    {
        Instance = this;
        this.csi = csi;
        this.characterUpgradeEvent = characterUpgradeEvent;
        ID = csi.CharacterId;
    }
}
