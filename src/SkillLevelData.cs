/*
 * Serializable skill level record with a description, two type/value pairs and a damage addition.
 */
using System;
using ZendaRa;

[Serializable]
public class SkillLevelData : ZendaRaObject
{
	public string id;

	public string describe;

	public string skillType1;

	public float addValue1;

	public string skillType2;

	public float addValue2;

	public float skillDamageAdditionalValue;
}
