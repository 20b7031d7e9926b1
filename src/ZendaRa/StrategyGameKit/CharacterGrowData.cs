using System;
using ZendaRa;

/// <summary>
/// One growth level of a character. The growth config keys it by characterId + level, and level is
/// a 3-digit string ("001", "002", ...), so the core's levels are "998001", "998002", ...
/// The ZendaRaObject part is the price of reaching this level.
/// </summary>
[Serializable]
public class CharacterGrowData : ZendaRaObject
{
    public string characterId;

    public string level;

    public float attack;

    public float defence;

    public float hp;
}
