using System;

/// <summary>
/// What one defeated opponent drops: the kind of cash and the amount.
/// </summary>
[Serializable]
public class DropItem
{
    public GameCashType cashType;

    public int currency;
}
