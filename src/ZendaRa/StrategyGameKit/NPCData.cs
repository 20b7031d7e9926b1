using System;

/// <summary>
/// An opponent as a stage spawns it: a character type (characterId) with its own stats, AI,
/// drop and rewards. "-1" means no AI or no drop package.
/// </summary>
[Serializable]
public class NPCData
{
    public string Id;

    public string characterId;

    public float attack;

    public float defence;

    public float hp;

    public string aiId;

    public string dropPackageId;

    public float dropChance;

    public float expProvide;

    public float rageProvide;
}
