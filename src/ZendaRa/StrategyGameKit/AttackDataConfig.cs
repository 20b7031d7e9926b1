/*
 * Builds id-keyed lookups for attacks, projectiles, damage boxes and buffs from their serialized
 * lists. Init must run before any dictionary is read, because the dictionaries stay null until
 * then. Each attack gets its own Init before it is indexed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class AttackDataConfig
	{
		public List<AttackData> attackDataList;
		public Dictionary<string, AttackData> attackDataDictionary;

		public List<ProjectileData> projectileDataList;
		public Dictionary<string, ProjectileData> projectileDataDictionary;

		public List<DamageBoxData> damageBoxDataList;
		public Dictionary<string, DamageBoxData> damageBoxDataDictionary;

		public List<BuffData> buffDataList;
		public Dictionary<string, BuffData> buffDataDictionary;

		public void Init()
		{
			for (int i = 0; i < attackDataList.Count; i++)
			{
				attackDataList[i].Init();
			}
			// ToDictionary throws on a duplicate or null id, so every id must be unique within its
			// own list. A null list also throws here.
			attackDataDictionary = attackDataList.ToDictionary(ad => ad.id, ad => ad);

			projectileDataDictionary = projectileDataList.ToDictionary(pd => pd.id, pd => pd);
			damageBoxDataDictionary = damageBoxDataList.ToDictionary(dd => dd.id, dd => dd);
			buffDataDictionary = buffDataList.ToDictionary(bd => bd.id, bd => bd);

		}
	}
}
