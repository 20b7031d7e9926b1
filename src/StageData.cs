/*
 * Serializable stage definition: rewards, statue HP, initial rage, preview names and three lists
 * of opponent CharacterUnit entries, each with an id, a gap value and a BornConfig paired with the
 * useBornConfig flag.
 */
using ZendaRa;
using ZendaRa.StrategyGameKit;
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterUnit
{
	public string Id;

	public float nextGap;

	public bool useBornConfig;

	public BornConfig bornConfig;
}

[Serializable]
public class StageData
{
	public string id;

	public int stageNum;

	public int goldAward;

	public int exp;

	public List<CharacterUnit> opponentunitList_Pre;

	public List<CharacterUnit> opponentunitList_Init;

	public List<CharacterUnit> opponentunitList_Loop;

	public int statueHp;

	public string spriteName;

	public string nextStageId;

	public string stageDescribe;

	public List<string> stagePreviewList;

	public int initRage;
}
