/// <summary>
/// Kinds of drop. GEM is another name for DIAMOND: the drop effect tests GEM, the crediting tests
/// DIAMOND, and both must match the same drops.
/// </summary>
public enum GameCashType
{
    GOLD,
    DIAMOND,
    GEM = DIAMOND,
    BLOOD_PACK
}
