/// <summary>
/// How a character stands in the fight: on the ground, in the sky, as a building, as a base or
/// as debris.
/// </summary>
public enum CharacterType
{
    Ground,
    Sky,
    Building,
    Base,
    Debris
}
