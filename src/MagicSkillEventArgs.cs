/*
 * Event payload holding a skill id and position. The empty constructor leaves the id null and the
 * position at zero.
 */
using System;
using UnityEngine;

public class MagicSkillEventArgs : EventArgs
{
    public MagicSkillEventArgs()
    {
    }
    public MagicSkillEventArgs(string skillId, Vector3 skillPosition)
    {
        this.skillId = skillId;
        this.skillPosition = skillPosition;
    }
    public string skillId { set; get; }

    public Vector3 skillPosition { set; get; }
}
