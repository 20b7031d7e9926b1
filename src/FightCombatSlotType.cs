/// <summary>
/// Names the two kinds of fight slot: a character or a magic.
/// </summary>
public enum FightCombatSlotType
{
    Character,
    Magic,
}
