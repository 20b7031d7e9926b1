using System;
using System.Collections.Generic;

/// <summary>
/// A drop package that an NPC names by dropPackageId: the drops it can give, one of them chosen
/// at random (an entry listed twice is twice as likely).
/// </summary>
[Serializable]
public class DropPackageData
{
    public string id;

    public List<DropItem> dropItemList;
}
