/*
 * Holds AI entries as a list; Init indexes them by id, and a repeated id makes ToDictionary throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class AIConfig
    {
        public List<AIData> aiList;
        public Dictionary<string, AIData> aiDictionary;

        public void Init()
        {
            aiDictionary = aiList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
