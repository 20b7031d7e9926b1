/*
 * Builds an id-keyed lookup of skill level entries. The dictionary stays null until Init runs, and
 * duplicate ids throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class SkillLevelDataConfig
	{
		public List<SkillLevelData> SkillLevelDataList;
		public Dictionary<string, SkillLevelData> SkillLevelDataDictionary;

		public void Init()
		{
			SkillLevelDataDictionary = SkillLevelDataList.ToDictionary(cd => cd.id, cd => cd);
		}
	}
}
