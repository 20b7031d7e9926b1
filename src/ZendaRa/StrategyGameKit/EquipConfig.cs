/*
 * Equipment config: equipDataList holds the parsed data, and Init builds equipDataDictionary from
 * it by id.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 装备全局数据配置
    /// </summary>
    [System.Serializable]
    public class EquipConfig
    {
        /// <summary>
        /// 装备字典数据
        /// </summary>
        [HideInInspector] public Dictionary<string, EquipData> equipDataDictionary;

        /// <summary>
        /// 解析的配置数据
        /// </summary>
        public List<EquipData> equipDataList;


        public void Init()
        {
            // Replaces any earlier dictionary; a null list or a repeated id makes ToDictionary
            // throw.
            equipDataDictionary = equipDataList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
