/*
 * A player jump run as a step machine in JumpStep. Step 0 is takeoff, steps 1 and 2 are rising and
 * falling, step 3 is a standing landing and step 4 is done. GainingControl launches only at or
 * below groundY, with an upward speed of 17 and a pass-through buff; LosingControl in step 4 ends
 * the jump. In steps 1 and 2, DoMove applies horizontal input and gravity. After an attack ends
 * mid-jump having hit someone, DoMove pauses motion for a short hover.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class JumpMovement_Common : JumpMovement
	{
		private bool forceControl;

		private float forwardSpeed;
		private float backSpeed;
		private float jumpSpeed;
		public int JumpStep;

	    private Attacks_Player attacks;

		[Header("重力倍率")]
		public float GravityScale = 2.5f;

		[Header("在跳跃过程中低于这个高度就不能够攻击了")]
		public float ForbiddenHeight = -1.3f;

		private PlayerInput playerInput;
		private BuffInfo buffInfo_PassThrough;


		public bool isAttacking;

		private Vector3 previousPosition;

		private float lastAttackHitCount;
		private float SkyRemainTime = 0.5f;
		private float currentSkyRemainTime;

		/// <summary>
		/// The listener is added on enable and removed on disable, so a disabled component receives
		/// no ATTACK_OVER events.
		/// </summary>
		private void OnEnable()
		{
            Singleton<XJEventManager>.Instance.AddListener("ATTACK_OVER", OnAttackOver);
		}

		private void OnDisable()
		{
            Singleton<XJEventManager>.Instance.RemoveListener("ATTACK_OVER", OnAttackOver);
		}

		private void OnAttackOver(object sender , System.EventArgs e)
		{
			//如果按到了跳
			//并且这次伤害执行的人有敌人
			if (IsJumping)
			{
				// e must be an AttackReturnEventArgs, otherwise the cast throws.
				lastAttackHitCount = ((AttackReturnEventArgs)e).ThisAttackDamagedCharacterList.Count;

				if (lastAttackHitCount > 0)
				{
					// A hit sets a 0.5 s hover. Sky segment 2 sets the hover to 0 instead, and the
					// first decrement makes it negative, so there is no hover.
					currentSkyRemainTime = SkyRemainTime;
					if(attacks.SkillController.CurentSkySegment==2)
					{
						currentSkyRemainTime = 0;
					}
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
		}

		public override Movement Init(Character character)
		{
			characterState = CharacterState.JUMP;//进入跳跃状态
			playerInput = GetComponent<PlayerInput>();
            attacks = GetComponent<Attacks_Player>();
			forwardSpeed = character.CharacterData.speed_forward;
			backSpeed = character.CharacterData.speed_back;
			// groundY is the position at Init, so the character must be standing on the ground
			// when it is initialised.
			groundY = character.transform.position.y;
			jumpSpeed = 0f;
			lastAttackHitCount = 0;
			isAttacking = false;

			BuffData passThrough = new BuffData(BuffType.Buff_PassThrough);
			buffInfo_PassThrough = new BuffInfo(passThrough);

			return base.Init(character);
		}

		public override void GainingControl()
		{
			//如果未在空中，则进入跳跃
			if (character.transform.position.y <= groundY)
			{
				// With default gravity, the fall rate is -9.81 × 2.5 = -24.5 per s². The apex
				// comes after about 0.69 s, at roughly 5.9 units above ground.
				jumpSpeed = 17f;
				JumpStep = 0;
				IsJumping = true;
				attacks.SkillController.nextInputReady = false;
				attacks.SkillController.JumpFinish();

				BuffSystem.GetInstance().AddSingleBuff(buffInfo_PassThrough, character, character);
				AudioManager.Instance.PlayTone("xiaoye_tiao");

			}
		}

		public override bool ForceMaintainControl()
		{
			//跳跃过程中
			if (JumpStep == 1 || JumpStep == 2)
			{
				// Control is released while rising or falling above y = 0, an absolute height
				// rather than groundY, and also in step 4.
				if (character.transform.position.y > 0)
				{
					return false;
				}
			}

			if (JumpStep == 4)
			{
				return false;
			}

			return true;
		}

		public override bool LosingControl()
		{
			// Cleanup runs only in step 4. Losing control in any other step leaves IsJumping set
			// and the pass-through buff in place.
			if (JumpStep == 4)
			{
				IsJumping = false;
                attacks.SkillController.JumpFinish();
				character.Extension.ColliderController.MassScale(100, 0.1f);
				BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_PassThrough, character);
				AudioManager.Instance.PlayTone("xiaoye_luodi");
			}

			return false;
		}

		public override AnimationState AnimationState
		{
			get
			{
				switch (JumpStep)
				{
					case 0:
						return AnimationState.JUMP0;
					case 1:
						return AnimationState.JUMP1;
					case 2:
						return AnimationState.DROP0;
					case 3:
						return AnimationState.DROP1;
					default:
						return AnimationState.JUMP0;
				}
			}
		} 

		public override bool DoMove()
		{
			// A frame with no movement since the last one forces IsJumping back to true.
			if (previousPosition == transform.position)
			{
				IsJumping = true;
			}

			previousPosition = transform.position;

			if (IsJumping == false)
			{
				return false;
			}

			if (currentSkyRemainTime >= 0)
			{
				currentSkyRemainTime -= Time.deltaTime;
			}

			// While the hover runs after a hit, motion freezes in every step except takeoff.
			if (lastAttackHitCount > 0 && currentSkyRemainTime >= 0 && JumpStep != 0)
			{
				return false;
			}

			if (JumpStep == 1 || JumpStep == 2)
			{
				//处于跳跃上升或者下落的过程中
				if (playerInput.HorizontalAxis > 0)
				{
					character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * forwardSpeed, jumpSpeed * Time.deltaTime, false);
					character.Extension.SwitchDirection(1);

				}
				else if (playerInput.HorizontalAxis < 0)
				{
					character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * backSpeed, jumpSpeed * Time.deltaTime, false);
					character.Extension.SwitchDirection(-1);
				}
				else
				{
					character.Extension.Translate(0, jumpSpeed * Time.deltaTime, false);
				}

				// The position moves by the old speed before gravity updates it.
				jumpSpeed += Physics2D.gravity.y * Time.deltaTime * GravityScale;

				if (jumpSpeed < 0)
				{
					JumpStep = 2;
				}
				//如果已经落地了
				if (character.transform.position.y <= groundY)
				{
					character.transform.position = new Vector3(character.transform.position.x, groundY, character.transform.position.z);
					if (playerInput.HorizontalAxis == 0)
					{
						JumpStep = 3;
					}
					//如果还没落地就按了水平方向键
					else
					{
						JumpStep = 4;
					}
				}
			}

			if (JumpStep == 3 && playerInput.HorizontalAxis != 0)
			{
				JumpStep = 4;
                character.State = CharacterState.IDLE_FIGHT;
			}
			// StopCoroutine with a name only stops coroutines that were started by that same name
			// string.
			if (JumpStep == 4)
			{
                character.State = CharacterState.IDLE_FIGHT;
				((PlayerAnimationBridge)character.AnimationBridge).StopCoroutine("WaitJumpStep3Over");
			}

			return true;
		}

		public void FinishAirAttack()
		{
			isAttacking = false;
			// An air attack that ends on the ground finishes the jump at once. Otherwise the state
			// returns to JUMP so the fall can continue.
			if (character.transform.position.y <= groundY)
			{
				JumpStep = 4;
				LosingControl();
			}

			if (JumpStep != 4)
			{
				character.State = CharacterState.JUMP;
			}
		}
	}
}
