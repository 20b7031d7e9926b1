using System;

/// <summary>
/// Which kinds of character an attack can hit; combine with '|' (in data: "ToGround, ToSky").
/// </summary>
[Flags]
public enum AttackTargetType
{
    None = 0,
    ToGround = 1,
    ToSky = 2,
    ToBuilding = 4
}
