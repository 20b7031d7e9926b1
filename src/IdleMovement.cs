/*
 * IdleMovement_Common defers everything to the base idle movement. IdleMovement_Player reads
 * groundY from the player's JumpMovement_Common in Init. When it gains control above that height,
 * it sets the state to JUMP so the jump movement takes over instead of the player idling in
 * mid-air.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class IdleMovement_Common : ZendaRa.StrategyGameKit.IdleMovement
{
    public override ZendaRa.StrategyGameKit.AnimationState AnimationState
    {
        get
        {
            return base.AnimationState;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override ZendaRa.StrategyGameKit.Movement Init(ZendaRa.StrategyGameKit.Character character)
    {
        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        return base.DoMove();
    }
}

public class IdleMovement_Player : ZendaRa.StrategyGameKit.IdleMovement
{
	private float groundY;
	public override ZendaRa.StrategyGameKit.AnimationState AnimationState
	{
		get
		{
			return base.AnimationState;
		}
	}

	public override void Reset()
	{
		base.Reset();
	}

	public override ZendaRa.StrategyGameKit.Movement Init(ZendaRa.StrategyGameKit.Character character)
	{
		// JumpMovement_Common sets groundY from the starting position in its own Init, so that
		// Init must run before this one.
		groundY = ((JumpMovement_Common) character.Extension.JumpMovement).groundY;
		return base.Init(character);
	}

	public override void GainingControl()
	{
		base.GainingControl();
		// The test is strict: a player exactly at groundY stays idle.
		if (character.transform.position.y > groundY)
		{
            character.State=CharacterState.JUMP;
        }
	}

	public override bool LosingControl()
	{
		return base.LosingControl();
	}

	public override bool DoMove()
	{
		return base.DoMove();
	}
}
