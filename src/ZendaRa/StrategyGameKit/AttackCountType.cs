/// <summary>
/// Whether a damage box hits only the nearest target or every target inside it.
/// </summary>
public enum AttackCountType
{
    Single,
    Multiple
}
