using System;
using UnityEngine;

/// <summary>
/// Where a spawned unit appears when its CharacterUnit sets useBornConfig, or when code spawns it
/// directly.
/// </summary>
[Serializable]
public class BornConfig
{
    public Vector3 bornPosition;

    public BornConfig()
    {
    }

    public BornConfig(Vector3 bornPosition)
    {
        this.bornPosition = bornPosition;
    }
}
