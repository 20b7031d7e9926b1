/*
 * Builds an id-keyed lookup of chapter entries. The dictionary stays null until Init runs, and
 * duplicate ids throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class ChapterDataConfig
	{
		public List<ChapterData> ChapterDataList;
		public Dictionary<string, ChapterData> ChapterDataDictionary;

		public void Init()
		{
			ChapterDataDictionary = ChapterDataList.ToDictionary(cd => cd.id, cd => cd);
		}
	}
}
