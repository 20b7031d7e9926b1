/*
 * Holds UI sprite arrays in a scriptable object and exposes the last initialised one through the
 * static Instance.
 */
using UnityEngine;
using ZendaRa;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class DisplayUISprite
{
	public Sprite[] mySprites;

	public Sprite[] CongratulationViewArray;

	public Sprite[] halfWeaponSprites;

	public Sprite[] bloodSprites;

	public Sprite[] playerSprites;

	public Sprite[] playerWeaponSprites;

	public Sprite[] playerEquipSprites;

	public Sprite[] EquipSprites;

	public Sprite[] playerIconSprites;

	public Sprite[] skillIcons;

	public Sprite[] goldAdsDiamond;

	public Sprite[] chestRweardIcon;

	public Texture2D[] weaponIcon;

	public Dictionary<string, Sprite> skillIconsDictionary;

	public Dictionary<string, Sprite> goldAdsDiamondDictionary;

	public void Init()
	{
		// Keys are sprite names; ToDictionary throws if two sprites share a name or the array is
		// null.
		skillIconsDictionary = skillIcons.ToDictionary((Sprite dd) => dd.name, (Sprite dd) => dd);
		goldAdsDiamondDictionary = goldAdsDiamond.ToDictionary((Sprite dd) => dd.name, (Sprite dd) => dd);
	}
}

public class WarriorGameData : XJScriptableObject
{
	public static WarriorGameData Instance;

	public DisplayUISprite UISpriteArray;

	public override void Init()
	{
		base.Init();
		// Instance is assigned before the dictionaries are built, so it is set even if that step
		// throws.
		Instance = this;
		UISpriteArray.Init();
	}
}
