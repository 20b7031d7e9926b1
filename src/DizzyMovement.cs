/*
 * Holds a dizzied character still. Init sets the state to BUFF_DIZZY, DoMove does nothing, and
 * ForceMaintainControl keeps this movement in place for as long as Buff_Dizzy is present.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class DizzyMovement : Movement
{
	public override void Reset()
	{
		base.Reset();
	}

	public override Movement Init(Character character)
	{
		characterState = CharacterState.BUFF_DIZZY;
		return base.Init(character);
	}

	public override void GainingControl()
	{
	}

	public override bool LosingControl()
	{
		return false;
	}

	public override AnimationState AnimationState
	{
		get
		{
			// Grounded characters show STOP, and airborne ones show IDLE0.
			if (character.Grounded) return AnimationState.STOP;
			return AnimationState.IDLE0;
		}
	}

	public override bool ForceMaintainControl()
	{
		return character.Extension.ContainsBuff(BuffType.Buff_Dizzy);
	}

	public override bool DoMove()
	{
		return true;
	}
}
