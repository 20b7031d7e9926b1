/*
 * Indexes character growth rows by characterId and level joined with no separator.
 */
using System.Collections.Generic;
using System.Linq;
namespace ZendaRa.StrategyGameKit
{
	[System.Serializable]
	public class CharacterGrowDataConfig
	{
		public List<CharacterGrowData> characterGrowDataList;
		
		public Dictionary<string, CharacterGrowData> characterGrowDataDictionary;
		public void Init()
		{
			// Example: characterId "101" with level 2 gives key "1012"; lookups must build the key
			// the same way.
			characterGrowDataDictionary = characterGrowDataList.ToDictionary(cd => cd.characterId + cd.level, cd => cd);
		}

	}

}
