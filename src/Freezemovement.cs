/*
 * Holds a frozen character still. Init sets BUFF_FROZEN, DoMove does nothing, and
 * ForceMaintainControl keeps control while Buff_Freeze is present.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class Freezemovement : Movement
{
	public override void Reset()
	{
		base.Reset();
	}

	public override Movement Init(Character character)
	{
		characterState = CharacterState.BUFF_FROZEN;
		return base.Init(character);
	}

	public override void GainingControl()
	{
	}

	public override bool LosingControl()
	{
		return false;
	}

	public override bool DoMove()
	{
		return true;
	}

	public override bool ForceMaintainControl()
	{
		return character.Extension.ContainsBuff(BuffType.Buff_Freeze);
	}
}
