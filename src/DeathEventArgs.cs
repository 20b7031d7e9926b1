/*
 * Event data that describes a character's death: the character, the team it belonged to, and its
 * killer. No constructor sets Killer, so callers must assign it through the property; the
 * team-only constructor leaves Character null.
 */
using System;
using ZendaRa.StrategyGameKit;

public class DeathEventArgs : EventArgs
{
    public DeathEventArgs()
    {
    }

    public DeathEventArgs(Character character, TeamType teamType)
    {
        Character = character;
        TeamType = teamType;
    }

    public DeathEventArgs(TeamType teamType)
    {
        TeamType = teamType;
    }

    /// <summary>
    /// 击杀该角色的角色
    /// </summary>
    public Character Killer { get; set; }

    /// <summary>
    /// 该角色死亡
    /// </summary>
    public Character Character { get; set; }

    /// <summary>
    /// 被击杀的角色的TeamType
    /// </summary>
    public TeamType TeamType { get; set; }
}
