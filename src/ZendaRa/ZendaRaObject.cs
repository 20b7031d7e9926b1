/*
 * Inspector-serialized cost record for an in-game item: its type plus the ads, gold or diamonds it
 * needs.
 */
using System;
using UnityEngine;

namespace ZendaRa{
	/// <summary>
	/// 遊戲內物品可通過廣告設置，如體力、金幣、鑽石等
	/// </summary>
	[Serializable]
	public class ZendaRaObject {
		[Header("游戏内物品数据")]
		public ZendaRaObjectType objectType;
		public int adsNeed;
		[HideInInspector]
		public bool privateAds;

		[HideInInspector]
		public int adsFinished;
		/// <summary>
		/// Auto-property with its own storage, separate from the adsFinished field.
		/// </summary>
		[HideInInspector]
		virtual public int AdsFinished{
			get;
			set;
		}

		public int goldNeed;
		public int diamondNeed;
	}


}
