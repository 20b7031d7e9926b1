using System;

/// <summary>
/// The first-purchase pack; its id is the id of the IapProduct that sells it.
/// </summary>
[Serializable]
public class FirstPurchaseData
{
    public string id;

    public int goldCount;

    public int diamondCount;
}
