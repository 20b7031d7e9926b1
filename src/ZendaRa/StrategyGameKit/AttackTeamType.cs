using System;

/// <summary>
/// Which side an attack can hit, seen from its owner; combine with '|'.
/// </summary>
[Flags]
public enum AttackTeamType
{
    None = 0,
    ToSelf = 1,
    ToAllTeammate = 2,
    ToAllOpponent = 4
}
