/*
 * Rotation rules: none (frozen), following velocity, or random.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public enum RotateType
    {
        Freezing, //冰冻(不旋转)
        WithVelocity, //随速度偏转
        Random //随机
    }
}
