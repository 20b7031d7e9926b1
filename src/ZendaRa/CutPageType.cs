using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// 样式页类型
    /// 武器
    /// 装备
    /// </summary>
    public enum CutPageType
    {
        Weapon,
        Equip
    }
}
