/*
 * Serializable weapon record: ids, attack, rage recovery rate, animation and sprite names, and
 * next level id.
 */
using ZendaRa;
using System;

[Serializable]
public class WeaponData : ZendaRaObject
{
	public string Id;

	public string AttackId;

	public float Attack;

	public float RageRecoverRate;

	public string AnimationName;

	public string WeaponSpriteName;

	public string NextLevelId;

	public string DescribeId;
}
