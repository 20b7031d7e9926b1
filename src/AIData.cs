/*
 * Plain serializable record of AI tuning values, with a parameterless constructor so serializers
 * can create instances.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class AIData
{
    public string id;
    public int triggerTimes;
    public float triggerChance;
    public bool forward;
    public float dodgeDistance_min;
    public float dodgeDistance_max;
    public string animationName;

    public AIData()
    {
    }
}
