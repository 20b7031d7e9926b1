/*
 * Keeps NPC entries as a list plus an Id-keyed dictionary hidden from the Inspector; the
 * dictionary stays null until Init builds it, and repeated Id values throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class NPCConfig
    {
        [HideInInspector] public Dictionary<string, NPCData> npcDataDictionary;

        /// <summary>
        /// 解析的配置数据
        /// </summary>
        public List<NPCData> npcDataList;


        public void Init()
        {
            npcDataDictionary = npcDataList.ToDictionary(cd => cd.Id, cd => cd);
        }
    }
}
