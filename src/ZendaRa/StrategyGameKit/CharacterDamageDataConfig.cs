/*
 * Only holds the serialized list of character damage entries; no lookup dictionary is built.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class CharacterDamageDataConfig
    {
        public List<CharacterDamageData> characterDamageDataList;
    }
}
