using System;

/// <summary>
/// Entry of ObjectPriceConfig, which nothing reads; it has no members.
/// </summary>
[Serializable]
public class ObjectPriceData
{
}
