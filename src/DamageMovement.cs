/*
 * Three hit reactions. DamageMovement_Base shows HIT and sets the state to IDLE_FIGHT on every
 * frame it runs. DamageMovement_Common and DamageMovement_Player pick HIT0 or HIT1 at random when
 * they gain control, then count a hold time down in DoMove and switch the state to IDLE_FIGHT once
 * it drops below zero. Common reads its hold from the damage box data, while Player uses a fixed
 * 0.34 seconds.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class DamageMovement_Base : DamageMovement
{
    private float holdTime;

    public override AnimationState AnimationState
    {
        get { return AnimationState.HIT; }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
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
        // There is no hold time here, so the state is pushed back to IDLE_FIGHT on every frame
        // this movement runs.
        character.State = CharacterState.IDLE_FIGHT;

        return base.DoMove();
    }
}

public class DamageMovement_Common : DamageMovement
{
    private float holdTime;
    private float ran;

    public override AnimationState AnimationState
    {
        get
        {
            // ran is drawn in [0, 1] on each control gain. That gives about even odds of HIT0 or
            // HIT1, and the choice holds for the whole hit.
            if (ran < 0.5f) return AnimationState.HIT0;
            else return AnimationState.HIT1;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
    {
        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
        // When DamageInfo is null, holdTime keeps its previous value. If that value is already
        // negative, the state changes on the first frame.
        if (DamageInfo != null)
        {
            holdTime = DamageInfo.DamageBox.DamageBoxData.targetHoldDuration;
        }
        ran = Random.Range(0.0f, 1);
    }

    /// <summary>
    /// Repeats the steps of GainingControl, so calling it restarts the hold and re-rolls the hit
    /// animation.
    /// </summary>
    public void RepeatGainingControl()
    {
        base.GainingControl();
        if (DamageInfo != null)
        {
            holdTime = DamageInfo.DamageBox.DamageBoxData.targetHoldDuration;
        }
        ran = Random.Range(0.0f, 1);
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        holdTime -= Time.deltaTime;
        // The test is strict and does not stop the countdown, so IDLE_FIGHT is set again on every
        // later frame.
        if (holdTime < 0)
        {
            character.State = CharacterState.IDLE_FIGHT;
        }

        return base.DoMove();
    }

}

public class DamageMovement_Player : DamageMovement
{
	private float holdTime;
	private float ran;

	public override AnimationState AnimationState
	{
		get
		{
			if (ran < 0.5f) return AnimationState.HIT0;
			else return AnimationState.HIT1;
		}
	}

	public override void Reset()
	{
		base.Reset();
	}

	public override Movement Init(Character character)
	{
		return base.Init(character);
	}

	public override void GainingControl()
	{
		base.GainingControl();
		// Only a hit that carries DamageInfo re-rolls the animation and restarts the hold.
		if (DamageInfo != null)
		{
			ran = Random.Range(0.0f, 1);
			holdTime = 0.34f;
		}
	}

	public override bool LosingControl()
	{
		return base.LosingControl();
	}

	public override bool DoMove()
	{
		// For example, 0.34 s at 60 fps runs out after 21 frames.
		holdTime -= Time.deltaTime;
		if (holdTime < 0)
		{
			character.State = CharacterState.IDLE_FIGHT;
		}

		return base.DoMove();
	}
}
