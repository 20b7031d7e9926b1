/*
 * Builds an id-keyed lookup of drop packages from the serialized list. The dictionary stays null
 * until Init runs, and a duplicate id throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class DropPackageConfig
	{
		public List<DropPackageData> dropPackageDataList;
		public Dictionary<string, DropPackageData> dropPackageDataDictionary;

		public void Init()
		{
			dropPackageDataDictionary = dropPackageDataList.ToDictionary(cd => cd.id, cd => cd);
		}
	}
}
