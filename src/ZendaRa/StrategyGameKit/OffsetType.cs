using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 集中抗击类 的 效果偏移 类型
    /// </summary>
    public enum OffsetType
    {
        Local,// 本地坐标
        World,//  世界坐标
    }
}
