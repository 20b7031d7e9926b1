/*
 * Builds a lookup of guide entries keyed by their ID field. The dictionary stays null until Init
 * runs, and duplicate IDs throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class GuideDataconfig 
    {
        public List<GuideData> guideDataList;
        public Dictionary<string, GuideData> guideDataDictionary;

        public void Init()
        {
            guideDataDictionary = guideDataList.ToDictionary(gd => gd.ID, gd => gd);
        }
    } 
}
