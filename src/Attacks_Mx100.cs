/*
 * Runs the attacks of a fighter whose moves come from its character data. Init builds a short list
 * of active attacks, with at most two entries, and fires passive ones at once. PrepareAttackData
 * captures the target and the attack index. Attack then starts a coroutine that spawns that
 * attack's damage boxes or projectiles one segment at a time, after configured delays. RunCD
 * counts cooldowns down only in idle-like states. FinishAttack restarts the cooldown and rolls a
 * limited number of post-attack dodges, a budget that refills when the target changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class Attacks_Mx100 : Attacks_Customized {

    //目标的位置和指针，用于防止目标在攻击过程中发生变化以及之前目标位置是否变化，目标位置变化就froce hit
    protected Vector3 targetPosition;

    /// <summary>
    /// Target captured by PrepareAttackData; Attack aims at it and passes it to projectiles.
    /// </summary>
    protected Character target;
    /// <summary>
    /// Target before the latest PrepareAttackData; GainingControl compares it with target to detect
    /// a switch and refill the dodge budget.
    /// </summary>
    protected Character previousTarget;

    protected List<Attack> AttackList_CDover; //放置CD状态下可以执行的攻击。

    /// <summary>
    /// Set by PrepareAttackData and cleared by both finish methods; WantsAttack reports it.
    /// </summary>
    private bool wantsAttack = false;

    private CharacterData characterData;

    /// <summary>
    /// While true, ForceMaintainControl keeps this movement in control until the attack finishes.
    /// </summary>
    private bool forceControl;

    protected AIData aiData;

    /// <summary>
    /// Dodge rolls left against the current target; each FinishAttackJudge that sees a positive
    /// value consumes one, whether or not the dodge happens.
    /// </summary>
    protected int triggerTimeRemain = 0;

    /// <summary>
    /// Only indices 0 and 1 have animations, matching the two attack ids Init can load; any other
    /// index plays IDLE0.
    /// </summary>
    public override AnimationState AnimationState {
        get {
            if (CurrentAttack == 0 || CurrentAttack == 1) {
                return AttackList[CurrentAttack].attackData.animation;
            } else {
                return AnimationState.IDLE0;
            }
        }
    }

    /// <summary>
    /// Kind of prop the current attack launches; each launcher coroutine calls OnAfterAttackRoll
    /// only when this matches its own kind.
    /// </summary>
    protected PropType propType;

    protected DamageBoxInfo damageBoxInfo;

    //准备战斗状态，在进入攻击之前调用这个playerStandingAttack
    public override void PrepareAttackData(Character target, int attackIndex) {
        // Saves the old target before overwriting it, so GainingControl can tell whether the
        // target changed.
        previousTarget = this.target;

        this.target = target;
        // The position is taken once here, so projectiles head to where the target stood when the
        // attack was chosen.
        targetPosition = target.transform.position;

        CurrentAttack = attackIndex;
        wantsAttack = true;

        forceControl = true;
    }

    public override bool WantsAttack() {
        return wantsAttack;
    }

    public override void Reset() {
        base.Reset();
        targetPosition = Vector3.zero;
        target = null;
        previousTarget = null;
        AttackCount = 0;
        RollState = -1;
        CurrentAttack = 0;
        characterData = null;
        aiData = null;
        triggerTimeRemain = 0;

        if (AttackList != null) {
            AttackList.Clear();
        }
        if (AttackList_CDover != null) {
            AttackList_CDover.Clear();
        }

        this.wantsAttack = false;

        if (AttackList != null) {
            ResetAllCD();
        }
    }

    private void ResetAllCD() {
        for (int i = 0; i < AttackList.Count; i++) {
            AttackList[i].CurrentCD = AttackList[i].attackData.CDMax;
        }
    }

    public override Movement Init(Character character) {
        // Reset clears the lists and state left over from any earlier character before they are
        // rebuilt.
        Reset();

        this.character = character;
        AttackCount = 0;
        RollState = -1;
        characterData = character.CharacterData;
        damageBoxInfo = new DamageBoxInfo();

        // An AIBehaviorId of "-1" gets a default AIData with zero triggerTimes, so
        // FinishAttackJudge never rolls a dodge.
        if (characterData.AIBehaviorId.Equals("-1")) {
            aiData = new AIData();
            aiData.triggerTimes = 0;
        } else {
            // The lookup is keyed by Extension.AIID; a missing key makes the Dictionary indexer
            // throw KeyNotFoundException.
            aiData = StrategyGameData.Instance.aiConfig.aiDictionary[character.Extension.AIID];
        }

        triggerTimeRemain = aiData.triggerTimes;

        previousTarget = null;

        if (AttackList == null) {
            AttackList = new List<Attack>();
        }

        if (AttackList_CDover == null) {
            AttackList_CDover = new List<Attack>();
        }

        string[] attackIds;
        // An attackId_2 of "-1" means the character has only one attack.
        if (!characterData.attackId_2.Equals("-1")) {
            attackIds = new string[2] { characterData.attackId_1, characterData.attackId_2 };

        } else {
            attackIds = new string[1] { characterData.attackId_1 };
        }
        for (int i = 0; i < attackIds.Length; i++) {
            // Ids missing from the config are skipped silently, so the list can end up shorter
            // than attackIds.
            if (StrategyGameData.Instance.attackDataConfig.attackDataDictionary.ContainsKey(attackIds[i])) {
                AttackData attackData = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackIds[i]];
                Attack attack = new Attack(attackData, 0f);
                // Passive attacks are applied once at the character's own position and never enter
                // AttackList, so list indices count active attacks only.
                if (attackData.attackType == AttackType.PassiveAttack) {
                    //find passive attack, apply straight away.
                    DoAttack(attackData, character, character.transform.position);
                } else {
                    AttackList.Add(attack);
                    // A startActive attack begins with a full CDMax cooldown; every other attack
                    // starts at 0 and is ready at once.
                    if (attack.attackData.startActive) {
                        attack.CurrentCD = attack.attackData.CDMax;
                    } else {
                        attack.CurrentCD = 0f;
                    }
                }
            }
        }

        return base.Init(character);
    }

    public override bool ForceMaintainControl() {
        return forceControl;
    }

    public override void GainingControl() {
        base.GainingControl();
        // A new target refills the dodge budget, so each opponent faces up to triggerTimes dodge
        // rolls.
        if (previousTarget != target) {
            ResetDodgeTriggerTimes();
            previousTarget = target;
        }
    }

    public override bool LosingControl() {
        return base.LosingControl();
    }

    public override bool DoMove() {
        // RollState 0 means segments are still being launched; a fighter who dies then stops
        // spawning them.
        if (RollState == 0 && character.Extension.IsDead) {
            StopAllCoroutines();
        }
        return true;
    }

    public void ResetDodgeTriggerTimes() {
        triggerTimeRemain = aiData.triggerTimes;
    }

    /// <summary>
    /// Returns true only when a dodge is chosen. Random.Range with int arguments gives 0 to 99, so
    /// a triggerChance of 30 dodges when the roll is 0 to 29, which is 30 in 100. With triggerTimes
    /// 2, the first two finishes each roll and later ones go straight to IDLE_FIGHT.
    /// </summary>
    public bool FinishAttackJudge(bool resetCD) {
        if (character.Extension.IsLeaderPlayer) {
            character.State = CharacterState.IDLE_FIGHT;
        }
        if (resetCD) {
            AttackList[CurrentAttack].CurrentCD = AttackList[CurrentAttack].attackData.CDMax;
        }
        if (triggerTimeRemain > 0) {
            float randomChance = UnityEngine.Random.Range(0, 100);
            if (randomChance < aiData.triggerChance) {
                character.State = CharacterState.DODGE;
                triggerTimeRemain--;
                return true;
            } else { character.State = CharacterState.IDLE_FIGHT; triggerTimeRemain--; }
        } else {
            character.State = CharacterState.IDLE_FIGHT;
        }
        return false;
    }

    /// <summary>
    /// Cooldowns run only in these idle-like states, so they pause while the fighter is attacking
    /// or in any other state.
    /// </summary>
    public override void RunCD() {
        if (AttackList != null) {
            if (character.State == CharacterState.GROUND || character.State == CharacterState.IDLE_FIGHT || character.State == CharacterState.DODGE || character.State == CharacterState.STAND_UP) {
                for (int i = 0; i < AttackList.Count; i++) {
                    // The decrement continues while the value is at or above zero, so it ends
                    // slightly negative. For example, 0.01 minus a frame of 0.016 leaves -0.006.
                    // FinishAttackWithoutResetCD reads that sign.
                    if (AttackList[i].CurrentCD >= 0f) {
                        AttackList[i].CurrentCD -= Time.deltaTime;
                    }
                }
            }
        }
    }

    public override void Attack() {
        base.Attack();
        // Stops any segments and delayed pushes still pending from the previous attack before the
        // new one starts.
        StopAllCoroutines();
 
        DoAttack(AttackList[CurrentAttack].attackData, target, targetPosition);

        if (character.Extension.WaistRotator != null) {
            character.Extension.WaistRotator.FaceTarget(target.Extension.AimPoint);
        }
    }

    public override void FinishAttack() {
        base.FinishAttack();
        character.ActiveAttack = null;
        wantsAttack = false;
        forceControl = false;
        // Passing true restarts this attack's cooldown at CDMax before the dodge roll.
        FinishAttackJudge(true);
        if (character.Extension.WaistRotator != null) {
            character.Extension.WaistRotator.ReturnInitRotation();
        }
        RollState = -1;
    }

    public override void FinishAttackWithoutResetCD() {
        base.FinishAttackWithoutResetCD();
        character.ActiveAttack = null;
        wantsAttack = false;
        forceControl = false;
        // The cooldown restarts only if it had already run out; an interrupted attack keeps any
        // cooldown time still remaining, and no dodge roll is made.
        if (AttackList[CurrentAttack].CurrentCD < 0)
            AttackList[CurrentAttack].CurrentCD = AttackList[CurrentAttack].attackData.CDMax;
        StopAllCoroutines();
        if (character.Extension.WaistRotator != null) {
            character.Extension.WaistRotator.ReturnInitRotation();
        }
        RollState = -1;
    }

    private void DoAttack(AttackData attackData, Character target, Vector3 targetPosition) {
        base.DoAttack(attackData);

        AttackCount++;

        switch (attackData.attackType)
        {
            case AttackType.NormalAttack:
                break;
            case AttackType.Skill:
                break;
            case AttackType.PassiveAttack:
                break;
        }

        // Segments are '|'-separated ids, so "a|b|c" gives three boxes or projectiles, launched in
        // that order.
        string[] segments = attackData.segments.Split("|"[0]);
        if (attackData.propType == PropType.Projectile) {
            this.propType = PropType.Projectile;
        } else {
            this.propType = PropType.DamageBox;
        }
        OnBeforeAttackRoll();
        switch (attackData.propType) {
            case PropType.DamageBox:
                StartCoroutine(LauchDamageBox(segments, attackData.id));
                break;
            case PropType.Projectile:
                StartCoroutine(LauchProjectile(segments, target, targetPosition, attackData.id));
                break;
        }
    }

    /// <summary>
    /// RollState is -1 when no attack is running, 0 while segments are being launched, and 1 once
    /// every segment of a matching prop has been spawned.
    /// </summary>
    protected override void OnBeforeAttackRoll() {
        base.OnBeforeAttackRoll();
        this.RollState = 0;
    }

    protected override void OnAfterAttackRoll() {
        base.OnAfterAttackRoll();
        this.RollState = 1;
    }

    protected override IEnumerator LauchDamageBox(string[] segmentArray, string attackDataId) {
        // Each segment first waits its own delayTime, so delays add up: segments with 0.2 and 0.3
        // spawn 0.2s and 0.5s after the start.
        for (int i = 0; i < segmentArray.Length; i++) {
            string damageBoxId = segmentArray[i];
            DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];
            if (damageBoxData.delayTime > 0f) {
                yield return Yielders.GetWaitForSeconds(damageBoxData.delayTime);
            }
            // StopAllCoroutines takes effect at this coroutine's next yield, so the yield ends it
            // before anything more spawns.
            if (character.Extension.IsDead) {
                StopAllCoroutines();
                yield return null;
            }
            // 前移
            if (damageBoxData.parentShift > 0f)
            {
                if (damageBoxData.parentShiftDelay == 0f)
                {
                    character.PushCharacter(damageBoxData.parentShift, damageBoxData.parentShiftTime, character.Extension.FacingDirection);
                }
                else
                {
                    StartCoroutine(PushCharacterDelay(damageBoxData.parentShiftDelay, damageBoxData.parentShift, damageBoxData.parentShiftTime));
                }
            }
            // The same damageBoxInfo instance is cleared and refilled for every segment.
            damageBoxInfo.Clear();
            damageBoxInfo.AttackId = attackDataId;
            DamageBox_Warrior.CreateDamageBox(damageBoxData, character, damageBoxInfo);
        }
        if (propType == PropType.DamageBox) {
            OnAfterAttackRoll();
        }
    }

    protected override IEnumerator LauchProjectile(string[] segmentArray, Character target, Vector3 targetPosition, string attackDataId, bool worldBase = false) {
        for (int i = 0; i < segmentArray.Length; i++) {
            string projectileId = segmentArray[i];
            ProjectileData projectileData = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary[projectileId];
            if (projectileData.delayTime > 0f) {
                yield return Yielders.GetWaitForSeconds(projectileData.delayTime);
            }
            if (character.Extension.IsDead) {
                StopAllCoroutines();
                yield return null;
            }
            // 前移
            if (projectileData.parentShift > 0f)
            {
                if (projectileData.parentShiftDelay == 0f)
                {
                    character.PushCharacter(projectileData.parentShift, projectileData.parentShiftTime, character.Extension.FacingDirection);
                }
                else
                {
                    StartCoroutine(PushCharacterDelay(projectileData.parentShiftDelay, projectileData.parentShift, projectileData.parentShiftTime));
                }
            }
            // An AttackBasePoint of Vector3.zero counts as unset, and the projectile then spawns
            // at the character's transform.
            if (character.Extension.AttackBasePoint != Vector3.zero) {
                Projectile_Evo.CreateProjectile(projectileData, character, character.Extension.AttackBasePoint, Vector2.zero, target, targetPosition, attackDataId);
            } else {
                Projectile_Evo.CreateProjectile(projectileData, character, character.transform.position, Vector2.zero, target, targetPosition, attackDataId);
            }
        }
        if (propType == PropType.Projectile) {
            OnAfterAttackRoll();
        }
    }
}
