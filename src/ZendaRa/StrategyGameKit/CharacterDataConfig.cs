/*
 * Keeps character entries and player upgrade entries as lists and, after Init, as dictionaries
 * keyed by character Id and by level text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;


namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class CharacterDataConfig
    {
        public List<CharacterData> characterDataList;

        public Dictionary<string, CharacterData> characterDataDictionary;
        
        public List<PlayerUpgradeData> playerUpgradeList;
        
        public Dictionary<string, PlayerUpgradeData> playerUpgradeDictionary;

        public void Init()
        {
            // Each character's own Init runs before the dictionary is built from their Id values.
            for (int i = 0;i < characterDataList.Count;++i)
            {
                characterDataList[i].Init();
            }
            characterDataDictionary = characterDataList.ToDictionary(cd => cd.Id, cd => cd);
            // Level becomes the key string, so level 3 is looked up as "3"; repeated levels make
            // ToDictionary throw.
            playerUpgradeDictionary = playerUpgradeList.ToDictionary(cd => cd.Level + string.Empty, cd => cd);
        }
    }
}
