/// <summary>
/// Result kinds for a purchase: NoDiamond or NormalBuy.
/// </summary>
public enum ReturnType
{
    NoDiamond,
    NormalBuy,
}
