using System;
using UnityEngine;

/// <summary>
/// 战场布局（0 为关卡模式，1 为无尽模式）：基地、主角出生点与活动范围
/// </summary>
[Serializable]
public class PointConfig
{
    public Vector3 PlayerBasePosition;
    public Vector3 EnemyBasePosition;
    public Vector3 MainPlayerPosition;

    /// <summary>
    /// 角色左右移动范围
    /// </summary>
    public float MoveRange_X_Min;
    public float MoveRange_X_Max;

    /// <summary>
    /// 角色能到达的最高位置
    /// </summary>
    public float FlyRange_Y_Max;
}
