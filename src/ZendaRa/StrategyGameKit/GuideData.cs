using System;

/// <summary>
/// One tutorial guide step. NextID is the step that follows it ("99999" ends the chain), IDJump
/// the step to go to when this one is already done, IDCanBeEnded the PlayerPrefs key marked when
/// it ends, and AreaName the object it points at.
/// </summary>
[Serializable]
public class GuideData
{
    public string ID;

    public string IDJump;

    public string NextID;

    public string IDCanBeEnded;

    public string AreaName;
}
