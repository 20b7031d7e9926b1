using System;

/// <summary>
/// One outcome of the diamonds-for-gold lottery: its chance, the gold range and the picture name.
/// </summary>
[Serializable]
public class Diamond2GoldData
{
    public string id;

    public float chance;

    public int goldRandomMin;

    public int goldRandomMax;

    public string goldImageName;
}
