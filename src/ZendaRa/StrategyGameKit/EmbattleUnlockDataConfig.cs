/*
 * Indexes the unlock entries for lineup slots and for magic slots in two separate id-keyed
 * dictionaries. Both dictionaries stay null until Init runs, and a duplicate id in either list
 * makes ToDictionary throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class EmbattleUnlockDataConfig
	{
		public List<EmbattleUnlockSlotData> EmbattleUnlockDataList;
		public Dictionary<string, EmbattleUnlockSlotData> EmbattleUnlockDataDictionary;


		public List<EmbattleUnlockMagicSlotData> EmbattleUnlockMagicDataList;
		public Dictionary<string, EmbattleUnlockMagicSlotData> EmbattleUnlockMagicDataDictionary;


		public void Init()
		{
			EmbattleUnlockDataDictionary = EmbattleUnlockDataList.ToDictionary(cd => cd.id, cd => cd);
			EmbattleUnlockMagicDataDictionary = EmbattleUnlockMagicDataList.ToDictionary(cd => cd.id, cd => cd);

		}
	}
}
