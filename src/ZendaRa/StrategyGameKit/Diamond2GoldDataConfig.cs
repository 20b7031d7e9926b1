/*
 * Holds Diamond2GoldData entries as a list and, after Init, as a dictionary keyed by id; a
 * repeated id makes Init throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class Diamond2GoldDataConfig
    {
        public List<Diamond2GoldData> diamond2GoldDataList;
        public Dictionary<string, Diamond2GoldData> diamond2GoldDataDictionary;

        public void Init()
        {
            diamond2GoldDataDictionary = diamond2GoldDataList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
