/*
 * Weapon config: weaponDataList holds the parsed data, and Init builds weaponDataDictionary from
 * it by Id.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 武器全局数据配置
    /// </summary>
    [System.Serializable]
    public class WeaponConfig
    {
        /// <summary>
        /// 毒液中的武器字典数据
        /// </summary>
        [HideInInspector] public Dictionary<string, WeaponData> weaponDataDictionary;

        /// <summary>
        /// 解析的配置数据
        /// </summary>
        public List<WeaponData> weaponDataList;


        public void Init()
        {
            // Replaces any earlier dictionary; repeated Id values make ToDictionary throw
            // ArgumentException.
            weaponDataDictionary = weaponDataList.ToDictionary(cd => cd.Id, cd => cd);
        }
    }
}
