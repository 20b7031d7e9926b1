/*
 * Handles the player's attacks, which are picked by attack id instead of by an AI. Init loads the
 * candidate attack list from the fight config and applies passive entries immediately.
 * PrepareAttackData finds the attack's index, checks the cooldown for skills, and launches at once
 * through SkillAttack. DoAttack records whether the player may move and whether this is a skill or
 * a normal attack, then starts a coroutine that spawns each damage box or projectile segment.
 * DoMove keeps walking and jumping working during the attack. AttackOver broadcasts an event
 * listing the characters that were hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class Attacks_Player : Attacks_Customized {
	public PlayerSkillController SkillController;

	//目标的位置和指针，用于防止目标在攻击过程中发生变化以及之前目标位置是否变化，目标位置变化就froce hit
	protected Vector3 targetPosition;

	/// <summary>
	/// While true, ForceMaintainControl keeps this movement in control; FinishAttack clears it.
	/// </summary>
	private bool forceControl;

	/// <summary>
	/// Id of the attack in progress; it selects the animation and is sent with the ATTACK_OVER
	/// event.
	/// </summary>
	private string attackId;

	private Vector3 newTargetPosition;

	public Dictionary<string, AttackData> attackDataDictionary;


	private CharacterData characterData;

	/// <summary>
	/// Set by DoAttack from the attack's type and cleared by FinishAttack; only skills get their
	/// cooldown restarted.
	/// </summary>
	public bool IsNormalAttacking = false;
	public bool IsSkillAttacking = false;

	private bool wantsAttack = false;

	private Character target;

	/// <summary>
	/// Maps the current attack id to an animation state.
	/// </summary>
	public override AnimationState AnimationState {
		get {
			switch (attackId) {
				case "10000":
					return AnimationState.ATTACK0;
				case "10001":
					return AnimationState.ATTACK1;
				case "10002":
					return AnimationState.ATTACK2;
				case "10003":
					return AnimationState.ATTACK3;
				case "10004":
					return AnimationState.ATTACK4;


				case "10005":
					return AnimationState.SKILL0;
				case "10006":
					return AnimationState.SKILL1;
				case "10007":
					return AnimationState.SKILL2;
				case "10008":
					return AnimationState.SKILL3;
				case "10009":
					return AnimationState.SKILL4;
				case "10010":
					return AnimationState.SKILL5;
				case "10011":
					return AnimationState.SKILL6;
				case "10012":
					return AnimationState.SKILL7;
				case "10013":
					return AnimationState.SKILL8;
				case "10014":
					return AnimationState.SKILL9;

				case "20000":
					return AnimationState.AERIALLY_ATTACK0;
				case "20001":
					return AnimationState.AERIALLY_ATTACK1;
				case "20002":
					return AnimationState.AERIALLY_ATTACK2;
				// Unknown ids, including the empty id left by Reset, play ATTACK0.
				default:
					return AnimationState.ATTACK0;
			}
		}
	}

	protected PropType propType;

	protected DamageBoxInfo damageBoxInfo;

	protected bool allowMoveWhileAttacking;

	private PlayerInput playerInput;

	private float forwardSpeed;

	private float backSpeed;

	//准备战斗状态，在进入攻击之前调用这个playerStandingAttack
	public void PrepareAttackData(Vector3 bornPosition, string attackId) {
		// When several entries share the id, the last match wins; -1 remains if nothing matches.
		currentAttack = -1;
		for (int i = 0; i < AttackList.Count; i++) {
			if (AttackList[i].attackData.id.Equals(attackId)) {
				currentAttack = i;
			}
		}

		if (attackDataDictionary[attackId].attackType == AttackType.Skill)
        {
            //先判断CD状态,如果CD为0才执行攻击
			if (AttackList[currentAttack].CurrentCD == 0) {
				targetPosition = bornPosition;
				this.attackId = attackId;
				forceControl = true;
				wantsAttack = true;
				SkillAttack();
			}
		}
		else  //设置通用攻击状态
        {
			targetPosition = bornPosition;
			this.attackId = attackId;
			forceControl = true;
			wantsAttack = true;
			SkillAttack();
		}
	}

	public override bool WantsAttack() {
		return wantsAttack;
	}

	public override void Reset() {
		base.Reset();
		targetPosition = Vector3.zero;
		AttackCount = 0;
		RollState = -1;
		this.attackId = string.Empty;
	}

	public override Movement Init(Character character) {
		this.character = character;

		this.characterData = character.CharacterData;

		// Walking speeds while attacking: forward speed for positive input, back speed for
		// negative.
		forwardSpeed = character.CharacterData.speed_forward;
		backSpeed = character.CharacterData.speed_back;

		playerInput = GetComponent<PlayerInput>();

		damageBoxInfo = new DamageBoxInfo();

		this.SkillController = GetComponent<PlayerSkillController>();

		AttackCount = 0;
		RollState = -1;
		attackDataDictionary = StrategyGameData.Instance.attackDataConfig.attackDataDictionary;

		// The 3 is only the starting capacity, and the list grows if more attacks load.
		AttackList = new List<Attack>(3);

		// Every player character loads the same candidate list from the fight config, not from its
		// own character data.
		List<string> attackIds = StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList;

		for (int i = 0; i < attackIds.Count; i++) {
			//AttackList是一个大字典，里面存了所有攻击的定义，用id作为key找到attackdata，
			//再用这个attackdata初始化attack,放到技能的容器里。
			if (StrategyGameData.Instance.attackDataConfig.attackDataDictionary.ContainsKey(attackIds[i])) {
				AttackData attackData = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackIds[i]];
				Attack attack = new Attack(attackData, 0);
				// Passive attacks go through the one-argument DoAttack inherited from the base
				// class, not the launcher below, and stay out of AttackList.
				if (attackData.attackType == AttackType.PassiveAttack) {
					//find passive attack, apply straight away.
					DoAttack(attackData); 
				} else {
					AttackList.Add(attack);
					if (attack.attackData.startActive) {
						attack.CurrentCD = attack.attackData.CDMax;

					} else {
						attack.CurrentCD = 0;
					}
				}
			}
		}

		return base.Init(character);

	}

	private void ResetAllCD() {
		for (int i = 0; i < AttackList.Count; i++) {
			AttackList[i].CurrentCD = AttackList[i].attackData.CDMax;
		}
	}

	public override bool ForceMaintainControl() {
		return forceControl;
	}

	public override void GainingControl() {
		base.GainingControl();
	}

	public override bool LosingControl() {
		// An airborne player hands back to the jump state; one already at or below groundY lets
		// the jump movement release control.
		if (character.Extension.JumpMovement.IsJumping) {
			if (transform.position.y > character.Extension.JumpMovement.groundY) {
				character.State = CharacterState.JUMP;
             
			} else {
				character.Extension.JumpMovement.LosingControl();

			}
		}
		return base.LosingControl();

	}

 
	public override bool DoMove() {

		//这如果跳跃高度小于0的话，就设置玩家状态为闲置状态
		if (transform.position.y <= character.Extension.JumpMovement.groundY) {
			// Touching the ground during an attack returns the state to IDLE_FIGHT on every frame.
			character.State = CharacterState.IDLE_FIGHT;
		}

		//攻击时我是可以移动的，比如“我拖住你”这种招数。
		if (allowMoveWhileAttacking) {
			//向右，vx为正，并且面向方向为正的话就一直保持面向你的方向，原理大致就是if（x>0){D=D}
			if (playerInput.HorizontalAxis > 0) {
				// Distance scales with the axis value and frame time. For example, axis -1, a
				// frame of 0.02 and backSpeed 3 move the player -0.06 and face them left.
				character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * forwardSpeed, 0);
				character.Extension.SwitchDirection(1);
			} else if (playerInput.HorizontalAxis < 0) {
				character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * backSpeed, 0);
				character.Extension.SwitchDirection(-1);
			}
		}

		//如果跳跃了的话，就进入跳跃模式里做点操作
		if (character.Extension.JumpMovement.IsJumping) {
			//进入跳跃
			character.Extension.JumpMovement.DoMove();
		}
		return true;
	}

	/// <summary>
	/// Stops pending segments and delayed pushes of the previous attack, then launches with no
	/// target character.
	/// </summary>
	private void SkillAttack() {
		base.Attack();
		StopAllCoroutines();
		// targetPosition is the bornPosition given to PrepareAttackData.
		DoAttack(attackDataDictionary[attackId], null, targetPosition);

	}

	private void NormalAttack() {
		base.Attack();
		DoAttack(attackDataDictionary[attackId], target, target.transform.position);

	}

	public override void FinishAttack() {
		base.FinishAttack();
		character.ActiveAttack = null;
		forceControl = false;
		character.State = CharacterState.IDLE_FIGHT;

        //这个是技能攻击,重置CD
		if (IsSkillAttacking) {
			// Uses the index found by PrepareAttackData; normal attacks keep whatever cooldown
			// they had.
			AttackList[currentAttack].CurrentCD = AttackList[currentAttack].attackData.CDMax;
		}
        wantsAttack = false;
		IsSkillAttacking = false;
		IsNormalAttacking = false;

		RollState = -1;
		XJEventManager.Instance.PostNotification("SKILL_RELEASE_END", this, System.EventArgs.Empty);
	}

	private void DoAttack(AttackData attackData, Character target, Vector3 targetPosition) {
		base.DoAttack(attackData);

		AttackCount++;

		// Each attack's allowMove flag decides whether DoMove applies horizontal input during it.
		if (attackData.allowMove) {
			allowMoveWhileAttacking = true;
		} else {
			allowMoveWhileAttacking = false;
		}

		// Any non-skill type, including passive, is flagged as a normal attack.
		if (attackData.attackType == AttackType.Skill) {
			IsSkillAttacking = true;
			IsNormalAttacking = false;
		} else {
			IsSkillAttacking = false;
			IsNormalAttacking = true;
		}

		switch (attackData.attackType)
		{
			case AttackType.NormalAttack:
				break;
			case AttackType.Skill:
				break;
			case AttackType.PassiveAttack:
				break;
		}

		string[] segments = attackData.segments.Split("|"[0]);
        //设定攻击状态的花  如果攻击动作 无法播放  那么极有可能是 无法触发 这里的攻击类型判断逻辑
		if (attackData.propType == PropType.Projectile) {
			// Records the prop kind so the launcher coroutines know whether to call
			// OnAfterAttackRoll.
			this.propType = PropType.Projectile;
		} else {
			this.propType = PropType.DamageBox;
		}
		OnBeforeAttackRoll();
		switch (attackData.propType) {
			case PropType.DamageBox:
				StartCoroutine(LauchDamageBox(segments, targetPosition, attackData.id));
				break;
			case PropType.Projectile:
				//技能状态下直接使用生物坐标点
				if (IsSkillAttacking) {
					// worldBase true makes skill projectiles spawn at targetPosition instead of
					// the character's attack point.
					StartCoroutine(LauchProjectile(segments, target, targetPosition, attackData.id, true));
				} else {
					StartCoroutine(LauchProjectile(segments, target, targetPosition, attackData.id));
				}
				break;
		}
	}

	protected override void OnBeforeAttackRoll() {
		base.OnBeforeAttackRoll();
		this.RollState = 0;
	}

	protected override void OnAfterAttackRoll() {
		base.OnAfterAttackRoll();
		this.RollState = 1;
	}

	public override void AttackOver() {
		base.AttackOver();

		this.AttackReturnEventArgs.ThisAttackDamagedCharacterList = ThisAttackDamagedCharacterList;

		// Listeners receive the attack id and the list of characters this attack damaged.
		XJEventManager.Instance.PostNotification("ATTACK_OVER", this.attackId, this.AttackReturnEventArgs);

	}

	public override void RunCD() {
		if (AttackList != null) {
			if (character.State == CharacterState.GROUND || character.State == CharacterState.IDLE_FIGHT || character.State == CharacterState.DODGE ||
			    character.State == CharacterState.STAND_UP) {
				for (int i = 0; i < AttackList.Count; i++) {
					// Values at or below zero are snapped to 0. A cooldown of 0.002 minus a 0.016
					// frame becomes -0.014, and the next frame sets it to exactly 0, the value
					// PrepareAttackData checks for.
					if (AttackList[i].CurrentCD > 0) {
						AttackList[i].CurrentCD -= Time.deltaTime;
					} else {
						AttackList[i].CurrentCD = 0;
					}
				}
			}
		}
	}

	#region 创建攻击的协程

	protected override IEnumerator LauchDamageBox(string[] segmentArray, Vector3 targetPosition, string attackDataId) {
		for (int i = 0; i < segmentArray.Length; i++) {
			// "-1" segments are skipped entirely: no push, no delay and no box.
			if (segmentArray[i].Equals("-1")) {
				continue;
			}
			if (character.State == CharacterState.DEAD || character.State == CharacterState.BEAT_UP) {
				yield break;
			}

			string damageBoxId = segmentArray[i];
			DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];

			// 前移
			if (damageBoxData.parentShift > 0f) {
				// Here the push starts before the segment's delay, so the lunge begins while the
				// box is still waiting.
				if (damageBoxData.parentShiftDelay == 0f)
					character.PushCharacter(damageBoxData.parentShift, damageBoxData.parentShiftTime, character.Extension.FacingDirection);
				else
					StartCoroutine(PushCharacterDelay(damageBoxData.parentShiftDelay, damageBoxData.parentShift, damageBoxData.parentShiftTime));
			}
			if (damageBoxData.delayTime > 0f) {
				yield return Yielders.GetWaitForSeconds(damageBoxData.delayTime);
			}

			damageBoxInfo.Clear();
			damageBoxInfo.AttackId = attackDataId;
			// Only the box at the final index is flagged last; if that final id is "-1", no
			// created box carries the flag.
			if (i == segmentArray.Length - 1) {
				damageBoxInfo.IsLastDamageBox = true;
			} else {
				damageBoxInfo.IsLastDamageBox = false;
			}
			DamageBox_Warrior.CreateDamageBox(damageBoxData, character, damageBoxInfo);

		}
		if (propType == PropType.DamageBox) {
			OnAfterAttackRoll();
		}
	}

	protected override IEnumerator LauchProjectile(string[] segmentArray, Character target, Vector3 targetPosition, string attackDataId, bool worldBase = false) {
		for (int i = 0; i < segmentArray.Length; i++) {
			if (character.State == CharacterState.DEAD || character.State == CharacterState.BEAT_UP) {
				yield break;
			}
			string projectileId = segmentArray[i];
			ProjectileData projectileData = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary[projectileId];

			// 前移
			if (projectileData.parentShift > 0f) {
				if (projectileData.parentShiftDelay == 0f)
					character.PushCharacter(projectileData.parentShift, projectileData.parentShiftTime, character.Extension.FacingDirection);
				else
					StartCoroutine(PushCharacterDelay(projectileData.parentShiftDelay, projectileData.parentShift, projectileData.parentShiftTime));
			}

			if (projectileData.delayTime > 0f) {
				yield return Yielders.GetWaitForSeconds(projectileData.delayTime);
			}

			//创建一个地方的坐标点
			if (worldBase) {
				// With worldBase set, the projectile both starts at and aims at targetPosition.
				Projectile_Evo.CreateProjectile(projectileData, character, targetPosition, Vector2.zero, target, targetPosition, attackDataId);

			} else {
				// Otherwise it starts at AttackBasePoint and aims at the given target and
				// position.
				Projectile_Evo.CreateProjectile(projectileData, character, character.Extension.AttackBasePoint, Vector2.zero, target, targetPosition, attackDataId);
			}

		}
		if (propType == PropType.Projectile) {
			OnAfterAttackRoll();
		}

	}

	#endregion
}
