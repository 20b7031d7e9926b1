/*
 * Drives a character knocked into the air. Each DoMove frame while airborne it adds scaled gravity
 * to BlastVelocityRemain and moves the character by that amount, then picks a FLY animation from
 * the vertical velocity that Extension reports. Once the character falls below
 * Extension.BlastUp_baseY, one of two things happens. If its Blood is zero or less, it runs OnDead
 * and goes back to the pool. Otherwise it is snapped to that height, marked Grounded and shown as
 * FLY3. GainingControl starts the blast, hides the shadow, adds a temporary anti-freeze buff and
 * turns the collider into a trigger; LosingControl removes the buff and restores the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class BlastUpMovement_Common : BlastUpMovement
{
	[Header("速度阈值(正数),在此阈值内角色采用空中平躺的击飞动画-FLY1")]
	public float SpeedThreshold = 0.5f;

	[Header("重力倍率,数越大重力越大")]
	public float GravityScale = 0.1f;

	private float speed;

	private int direction;
	private float deltaHeight;

	private Color shadowColor;

	private BuffData antiFreezeBuff;

	private AnimationState animationState;

	public override AnimationState AnimationState
	{
		get { return animationState; }
	}

	public override Movement Init(Character character)
	{
		// Every blast starts from zero vertical velocity, and each landing resets it to zero
		// again.
		BlastVelocityRemain = 0f;
		// The buff data is built once here, and a fresh BuffInfo wraps it each time control is
		// gained.
		antiFreezeBuff = new BuffData(BuffType.Buff_AntiFreeze_Temp);
		return base.Init(character);
	}

	public override void Reset()
	{
		base.Reset();
	}

	public override bool DoMove()
	{
		deltaHeight = transform.position.y - character.Extension.BlastUp_baseY;
		// The shadow colour is read every frame so that later changes alter only its alpha and
		// keep its RGB.
		shadowColor = character.Extension.Shadow.color;
		if (!character.Grounded)
		{
			if (transform.position.y < character.Extension.BlastUp_baseY)
			{
				// A character whose Blood is zero or less is not clamped to the ground. It is
				// processed only if it is not already pooled, which keeps it from being returned
				// twice.
				if (character.Extension.Blood <= 0)
				{
					if (!character.isPooled)
					{
						character.Extension.OnDead();
						ResourceManager.Instance.ReturnObjectToPool(character.gameObject);
					}
				}
				else
				{
					// Landing snaps y to the base height, forces z to 0 and makes the shadow fully
					// opaque again.
					transform.position = new Vector3(transform.position.x, character.Extension.BlastUp_baseY, 0f);
					BlastVelocityRemain = 0;
					character.Grounded = true;
					character.Extension.Shadow.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, 1f);
					animationState = AnimationState.FLY3;
				}
			}
			else
			{
				// With Unity's default gravity of -9.81 and GravityScale 0.1 at 60 fps, the
				// velocity drops by about 0.016 per frame.
				BlastVelocityRemain +=
					Physics2D.gravity.y *
					Time.deltaTime *
					GravityScale;
				character.Extension.Translate(0, BlastVelocityRemain, false);
			}
		}

		if (!character.Grounded)
		{
			// The animation follows Extension.CurrentVelocity, not BlastVelocityRemain. Near the
			// apex (|vy| below 0.5 by default) it shows FLY1, when falling FLY2, and when rising
			// FLY0.
			if (Mathf.Abs(character.Extension.CurrentVelocity.y) < SpeedThreshold) animationState = AnimationState.FLY1;
			else
			{
				if (character.Extension.CurrentVelocity.y < 0) animationState = AnimationState.FLY2;
				else animationState = AnimationState.FLY0;
			}
		}

		return true;
	}

	private IEnumerator WaitDie()
	{
		animationState = AnimationState.FLY3;
		yield return Yielders.GetWaitForSeconds(0.2f);
		character.AnimationBridge.Pause();
		character.Extension.OnDead();
		yield return Yielders.GetWaitForSeconds(2f);
		ResourceManager.Instance.ReturnObjectToPool(character.gameObject);
	}

	public override void GainingControl()
	{
		if (character.Grounded)
		{
			// The blast starts only when the character is on the ground, and forceControl is set
			// only here, which makes ForceMaintainControl report true.
			character.Extension.StartBlastUp();
			forceControl = true;
		}
		// The alpha drops to 0 while the stored RGB is kept, hiding the shadow during the flight.
		character.Extension.Shadow.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, 0f);
		BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(antiFreezeBuff), character, character);
		// Turning the collider into a trigger stops physical collisions for the duration of the
		// flight.
		character.Extension.Collider2D.isTrigger = true;
		character.Extension.Attacks.FinishAttackWithoutResetCD();
		character.AnimationBridge.StopCoroutine("WaitAttackOver");
	}

	public override bool LosingControl()
	{
		BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_AntiFreeze_Temp, character);
		character.Extension.Collider2D.isTrigger = false;

		return false;
	}

	public override bool ForceMaintainControl()
	{
		return forceControl;
	}
}
