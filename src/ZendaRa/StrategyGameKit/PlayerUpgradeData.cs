using System;

/// <summary>
/// One hero level. ExpNeed is the experience that completes this level; -1 marks the last level.
/// The config keys the entries by Level ("1", "2", ...).
/// </summary>
[Serializable]
public class PlayerUpgradeData
{
    public int Level;

    public int ExpNeed;

    public float AttackValue;

    public float DefenceValue;

    public float HPValue;
}
