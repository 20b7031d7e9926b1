/*
 * Keeps global data entries as a list, and Init builds the id dictionary, which is hidden from the
 * Inspector; repeated ids make Init throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class GlobalDataConfig
    {
        [HideInInspector] public Dictionary<string, GlobalData> globalDataDictionary;

        public List<GlobalData> globalDataList;

        public void Init()
        {
            globalDataDictionary = globalDataList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
