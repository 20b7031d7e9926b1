/*
 * Indexes stages by id and picks a random stage whose id starts with "9". Init must run first,
 * since it sets count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class StageDataConfig
    {
        public List<StageData> stageDataList;
        
        public Dictionary<string, StageData> stageDataDictionary;

        private int count;
        private int index;

        public void Init()
        {
            stageDataDictionary = stageDataList.ToDictionary(cd => cd.id, cd => cd);
            count = stageDataList.Count;
        }
        
        public string RandomAEndlessStage()
        {
            // Keeps drawing until it finds such a stage, so it never returns when none exists. An
            // empty id makes Substring throw.
            while (true)
            {
                index = Random.Range(0,count);
                if (stageDataList[index].id.Substring(0,1).Equals("9"))
                {
                    return stageDataList[index].id;
                }
            }
        }
    }
}
