/*
 * Holds RechargeData entries as a list and, after Init, as a dictionary keyed by id; repeated ids
 * make Init throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class RechargeDataConfig
    {
        public List<RechargeData> rechargeDataList;
        public Dictionary<string, RechargeData> rechargeDataDictionary;

        public void Init()
        {
            rechargeDataDictionary = rechargeDataList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
