using System;

/// <summary>
/// One global constant, looked up by id.
/// </summary>
[Serializable]
public class GlobalData
{
    public string id;

    public float value;
}
