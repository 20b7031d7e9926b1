using System;

/// <summary>
/// A drop package that an NPC names by dropPackageId.
/// </summary>
[Serializable]
public class DropPackageData
{
    public string id;
}
