/*
 * Only holds the serialized list of object price entries; nothing indexes it.
 */
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
	[System.Serializable]
	public class ObjectPriceConfig
	{
		public List<ObjectPriceData> objectPriceDataList;
	}
}
