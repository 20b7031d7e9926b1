/*
 * Drives one unit's ground AI. Each decision scans circles around the unit for enemy characters
 * and finds the nearest valid target for each attack slot. It then stages an attack, holds while a
 * target is in range but no attack is ready, or walks toward the nearest warning target or the
 * opposing base. Init binds the two attack slots and allocates the reusable lists and hit buffers,
 * and it must run before Sense or Decide. Sense decides whether the loop continues, and Decide
 * calls FindTarget, which writes shared fields (nearest targets, warning flag, facing side, hold
 * flags) that Decide reads to set the input axis and return a state.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class AI_Mx100 : AI
{
    #region [Vars]

    /// <summary>
    /// Slot 0 of the character's attack list. It stays null when the configured id is "-1", and a
    /// PassiveAttack id leaves it unassigned so the AI never chooses it.
    /// </summary>
    private Attack attack1;//1号普通攻击
    private Attack attack2;//2号普通攻击
    /// <summary>
    /// Shared attack configuration keyed by attack id. Init reads each configured id's attack type
    /// from it, so a missing key throws.
    /// </summary>
    private Dictionary<string, AttackData> attackDataDictionary;
    /// <summary>
    /// Attack controller that receives the chosen target and slot index through PrepareAttackData
    /// once FindTarget selects an attack.
    /// </summary>
    private Attacks_Customized attacks_Mx100;
    private GameObject skeleton;
    private Transform aimPoint;
    /// <summary>
    /// Debug日志
    /// </summary>
    public DebugLog debugLog;

    /// <summary>
    /// 决策随机性最短时间
    /// </summary>
    public float StupidTimeMin;
    /// <summary>
    /// 决策随机性最长时间
    /// </summary>
    public float StupidTimeMax;
    /// <summary>
    /// 是否计时
    /// </summary>
	private bool stupidWaitInvoked;

    /// <summary>
    /// AI决策结果
    /// </summary>
	private CharacterState decideResult;

    /// <summary>
    /// 离自己最近的AttackRange目标
    /// </summary>
	private Character minDistanceCharacter_attack1;
    /// <summary>
    /// Nearest valid target inside attackDistance_2. It is null when the second scan kept nothing
    /// or attack2 is null.
    /// </summary>
    private Character minDistanceCharacter_attack2;
    /// <summary>
    /// 离自己最近的WarningRange目标
    /// </summary>
    private Character minDistanceCharacter_warning;
    /// <summary>
    /// 离AttackRange目标的最近距离
    /// </summary>
    private float minDistance_attack1;
    /// <summary>
    /// Distance to that target. It stays float.MaxValue when there is none, so the reload range
    /// comparisons fail for an empty list.
    /// </summary>
    private float minDistance_attack2;
    /// <summary>
    /// 离WarningRange目标的最近距离
    /// </summary>
    private float minDistance_warning;

    /// <summary>
    /// 与自己最近的AttackRange目标，位于自己左侧:-1；位于自己右侧:1；自己:0
    /// </summary>
	private int minDistanceCharacterIsInMyLeftOrRight;
    /// <summary>
    /// Scratch value reused by each nearest-target loop to hold the distance of the entry being
    /// compared.
    /// </summary>
    private float distanceCache;

    /// <summary>
    /// 被碰撞到的角色
    /// </summary>
    private Character hitCharacter;

    /// <summary>
    /// 攻击目标范围类型
    /// </summary>
    private AttackTargetType targetType;

    /// <summary>
    /// 敌方队伍
    /// </summary>
	protected List<Character> opponentTeamList;
    /// <summary>
    /// Both team lists are re-read from CharacterLoader at the start of every FindTarget call; the
    /// scans themselves filter each hit by team type.
    /// </summary>
    protected List<Character> playerTeamList;

    /// <summary>
    /// CircleCastNonAlloc判断碰撞到的目标的总数
    /// </summary>
    private int layerMask;
    /// <summary>
    /// Hit counts written by the last circle casts; CircleCastNonAlloc returns at most the buffer
    /// length of 100.
    /// </summary>
    private int hitCount_warning;
    private int hitCount_attack1;
    private int hitCount_attack2;

    /// <summary>
    /// 是否预警
    /// </summary>
    private bool warning;

    /// <summary>
    /// warning预警范围内是否有目标，供移动状态判定使用
    /// </summary>
    private bool warningRangeHasTarget;

    /// <summary>
    /// 找到目标但攻击afterwardCD没好
    /// </summary>
    private bool hasFindOpponentButCDisNotOver;

    /// <summary>
    /// 能否进入攻击状态
    /// </summary>
    public bool PrepareAttack;

    /// <summary>
    /// 最小攻击距离
    /// </summary>
    private float mininumDistance = 0.3f;
    //是否靠近目标，挡在目标前面
    private bool lessThanMinimumDistance;

    //记录测试的目标角色
    private List<Character> myTargetList_attack1;
    /// <summary>
    /// Per-scan candidate lists, cleared at the start of every FindTarget so results never carry
    /// over between decisions.
    /// </summary>
    private List<Character> myTargetList_attack2;
    private List<Character> myTargetList_warning;
    /// <summary>
    /// Preallocated hit buffers, so the casts made on each decision allocate nothing; hits beyond
    /// the 100th are dropped.
    /// </summary>
    private RaycastHit2D[] raycastHit2DArray_attack1;
    private RaycastHit2D[] raycastHit2DArray_attack2;
    private RaycastHit2D[] raycastHit2DArray_warning;

    /// <summary>
    /// 是否刚刚停止Run状态
    /// </summary>
	private bool justStopRun;//是否刚刚停止Run状态

    #endregion [Vars End]

    /// <summary>
    /// Passes straight through to the base AI in both directions.
    /// </summary>
    public override CharacterPart DamagePart
    {
        get
        {
            return base.DamagePart;
        }

        set
        {
            base.DamagePart = value;
        }
    }

    /// <summary>
    /// 是否发出攻击预警
    /// </summary>
    public bool IsWarning
    {
        get
        {
            // Reflects the last FindTarget call: true only when the warning scan kept at least one
            // target.
            return warning;
        }
    }

    /// <summary>
    /// 攻击预警范围内有没有目标
    /// </summary>
    public bool WarningRangeHasTarget
    {
        get
        {
            return warningRangeHasTarget;
        }
    }

    #region [Field Functions]

    /// <summary>
    /// 脑洞想完了,开始做决策
    /// </summary>
    private void WaitStupidTimeOver()
    {
        // Invoked by name from Sense after the random delay; clearing justStopRun lets Sense
        // return true again.
        justStopRun = false;
    }

    #endregion [Field Functions End]

    #region [Public Functions]

    /// <summary>
    /// 刷新角色，加载ingame会被调用
    /// </summary>
    public override void Reset()
    {
        // Setting stupidWaitInvoked to true means no think delay is scheduled until FindTarget
        // clears the flag again after a hold.
        base.Reset();
        stupidWaitInvoked = true;
        minDistanceCharacterIsInMyLeftOrRight = 0;

        // The lists are created in Init, so these null checks let Reset run before Init without
        // throwing.
        if (myTargetList_attack1 != null)
        {
            myTargetList_attack1.Clear();
        }
        if (myTargetList_attack2 != null)
        {
            myTargetList_attack2.Clear();
        }
        if (myTargetList_warning != null)
        {
            myTargetList_warning.Clear();
        }
    }

    public override void Init(Character character)
    {
        base.Init(character);
        // Lists and 100-slot hit buffers are allocated once here and reused by every FindTarget
        // call.
        myTargetList_attack1 = new List<Character>();
        myTargetList_attack2 = new List<Character>();
        myTargetList_warning = new List<Character>();

        raycastHit2DArray_attack1 = new RaycastHit2D[100];
        raycastHit2DArray_attack2 = new RaycastHit2D[100];
        raycastHit2DArray_warning = new RaycastHit2D[100];

        attackDataDictionary = StrategyGameData.Instance.attackDataConfig.attackDataDictionary;
        skeleton = transform.Find("Skeleton").gameObject;
        aimPoint = transform.FindDeepChild("AimPoint");

        debugLog = GetComponentInChildren<DebugLog>(true);

        // An id of "-1" marks an empty slot; any other id must exist in the dictionary. Slot 1
        // maps to AttackList[0] and slot 2 to AttackList[1].
        if (!character.CharacterData.attackId_1.Equals("-1"))
        {
            if (attackDataDictionary[character.CharacterData.attackId_1].attackType != AttackType.PassiveAttack)
            attack1 = character.Extension.Attacks.AttackList[0];
        }
        else
        {
            attack1 = null;
        }
        if (!character.CharacterData.attackId_2.Equals("-1"))
        {
            if (attackDataDictionary[character.CharacterData.attackId_2].attackType != AttackType.PassiveAttack)
            attack2 = character.Extension.Attacks.AttackList[1];
        }
        else
        {
            attack2 = null;
        }
        if (character.CharacterData.warningDistance > 0)
        {
        }
        // The character-level targetType is used only by the warning scan; the attack scans use
        // each attack's own attackData.targetType.
        attacks_Mx100 = character.Extension.Attacks;
        targetType = character.CharacterData.targetType;

        // Starts with the think timer marked as already scheduled, so Sense schedules nothing
        // until a hold occurs.
        stupidWaitInvoked = true;
    }

    /// <summary>
    /// AI是否继续工作，如果是false则跳出循环
    /// </summary>
    /// <returns></returns>
    public override bool Sense()
    {
        // A just-spawned character makes no decisions.
        if (character.Extension.JustBorn)
        {
            return false;
        }

        // After FindTarget ends a run for a hold, it clears stupidWaitInvoked. The first Sense
        // after that schedules WaitStupidTimeOver once, after a random delay drawn between
        // StupidTimeMin and StupidTimeMax seconds, and sets the flag so the call is not queued
        // twice.
        if (!stupidWaitInvoked)
        {
            stupidWaitInvoked = true;
            Invoke("WaitStupidTimeOver", UnityEngine.Random.Range(StupidTimeMin, StupidTimeMax));
        }

        // Until the delayed call clears justStopRun, Sense keeps returning false, which pauses
        // decisions for the random delay.
        if (justStopRun)
        {
            return false;
        }

        //在创建角色时要把CurrentMovement赋值;行为逻辑与状态树相关，应该先写状态树再写AI
        if (character.CurrentMovement == character.Extension.GroundMovement || character.CurrentMovement == character.Extension.IdleMovement)
        {
            return true;
        }

        return false;
    }

    public override bool UpdateTimer()
    {
        return base.UpdateTimer();
    }

    /// <summary>
    /// Ground状态的决策
    /// </summary>
    /// <returns></returns>
    public override CharacterState Decide()
    {
        // Once the game is over, the character stands in fight idle without scanning.
        if (GameOver)
        {
            return CharacterState.IDLE_FIGHT;
        }

        // FindTarget refreshes every flag read below. It may also have already staged an attack
        // and turned the character.
        FindTarget();

        // Some warning target is within 0.3 units horizontally, so the input is zeroed and the
        // character stops instead of walking into it.
        if (lessThanMinimumDistance)
        {
            character.Input.AxisState = ButtonState.NONE;
            character.Input.Axis = Vector2.zero;
            return CharacterState.IDLE_FIGHT;
        }

        // A target is inside attack range but no attack was ready. The character faces the
        // recorded side and idles. FindTarget returns before the warning scan in this case, so the
        // side is whatever an earlier call left.
        if (hasFindOpponentButCDisNotOver)
        {
            decideResult = CharacterState.IDLE_FIGHT;
            if (minDistanceCharacterIsInMyLeftOrRight == -1)
            {
                character.Extension.SwitchDirection(-1);
            }
            else if (minDistanceCharacterIsInMyLeftOrRight == 1)
            {
                character.Extension.SwitchDirection(1);
            }
            return decideResult;
        }

        // Otherwise the character walks: the axis is held down and its direction is set below.
        decideResult = CharacterState.GROUND;

        character.Input.AxisState = ButtonState.DOWN_OR_HELD;

        // With a warning target, the axis is the normalized vector toward the nearest one,
        // including its vertical offset. Without one, the character walks straight toward the
        // recorded side.
        if (minDistanceCharacterIsInMyLeftOrRight == -1)
        {
            if (warning)
            {

                character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
            }
            else
            {
                character.Input.Axis = Vector2.left;
            }
        }
        else if (minDistanceCharacterIsInMyLeftOrRight == 1)
        {
            if (warning)
            {
                character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
            }
            else
            {
                character.Input.Axis = Vector2.right;
            }
        }
        else
        {
            //根据阵营选择一个方向走
            if (character.Extension.TeamType == TeamType.Opponent)
            {
                // Side 0 comes from Reset or from a warning scan whose hits were all filtered out.
                // Opponents then walk toward the player base by comparing x positions: an opponent
                // at x=5 with the base at x=-10 walks left.
                if (transform.position.x > FightSceneManager.Instance.PlayerBase.transform.position.x)
                {
                    if (warning)
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = Vector2.left;
                    }
                }
                else
                {
                    if (warning)
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = Vector2.right;
                    }
                }
            }
            else
            {
                // Non-opponents head for the enemy base the same way: a unit at x=-4 with the
                // enemy base at x=8 walks right.
                if (transform.position.x > FightSceneManager.Instance.EnemyBase.transform.position.x)
                {
                    if (warning)
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = Vector2.left;
                    }
                }
                else
                {
                    if (warning)
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = Vector2.right;
                    }
                }
            }
        }
        return decideResult;
    }

    public override void Damaged(DamageInfo info)
    {
        base.Damaged(info);
    }

    public override void Killed(DamageInfo info)
    {
        base.Killed(info);
    }

    #endregion

    #region [Private Functions]

    /// <summary>
    /// 查找目标，包括前方是否有目标以及攻击范围内是否有目标
    /// </summary>
    private void FindTarget()
    {
        // All targets, distances and flags are reset first, so an early return below leaves
        // nothing stale. minDistanceCharacterIsInMyLeftOrRight is not reset here.
        minDistanceCharacter_attack1 = null;
        minDistanceCharacter_attack2 = null;
        minDistanceCharacter_warning = null;
        minDistance_attack1 = float.MaxValue;
        minDistance_attack2 = float.MaxValue;
        minDistance_warning = float.MaxValue;

        hitCharacter = null;
        hitCount_warning = 0;
        hitCount_attack1 = 0;
        hitCount_attack2 = 0;
        warning = false;
        hasFindOpponentButCDisNotOver = false;
        PrepareAttack = false;
        lessThanMinimumDistance = false;

        myTargetList_attack1.Clear();
        myTargetList_attack2.Clear();
        myTargetList_warning.Clear();

        opponentTeamList = CharacterLoader.Instance.OpponentTeamList;
        playerTeamList = CharacterLoader.Instance.PlayerTeamList;

        if (attack1 != null)
        {
            // A cast with zero direction and zero distance acts as an overlap test of a circle
            // with radius attackDistance_1 at the character's position. No layer mask argument is
            // passed.
            hitCount_attack1 = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), character.CharacterData.attackDistance_1, Vector2.zero, raycastHit2DArray_attack1, 0);

            if (hitCount_attack1 > 0)
            {
                for (int i = 0; i < hitCount_attack1; i++)
                {
                    hitCharacter = raycastHit2DArray_attack1[i].GetCharacter();
                    // Hits without a Character and same-team hits are skipped; the team check also
                    // drops the character itself.
                    if (hitCharacter == null) continue;
                    if (hitCharacter.Extension.TeamType == character.Extension.TeamType) continue;

                    #region [(1)攻击目标在地面]
                    // If the attack hits ground and the target is Ground or Base, the target is
                    // taken and the rest is skipped. Otherwise a Sky target is taken when the
                    // attack hits sky; failing that, a Building or Base target is taken when the
                    // attack hits buildings. A Base can enter through either flag but is added
                    // once per hit.
                    if ((attack1.attackData.targetType & AttackTargetType.ToGround) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack1.Add(hitCharacter);
                            continue;
                        }
                    }
                    #endregion
                    #region [(2)攻击目标在空中]
                    if ((attack1.attackData.targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                    {
                        myTargetList_attack1.Add(hitCharacter);
                    }
                    #endregion
                    #region [(3)攻击目标是建筑]
                    else if ((attack1.attackData.targetType & AttackTargetType.ToBuilding) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack1.Add(hitCharacter);
                        }
                        else
                        {
                            //do nothing
                        }
                    }
                    #endregion
                }
            }
        }

        if (attack2 != null)
        {
            // Same scan with the second radius and attack2's own target filter, filling the second
            // list.
            hitCount_attack2 = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), character.CharacterData.attackDistance_2, Vector2.zero, raycastHit2DArray_attack2, 0);

            if (hitCount_attack2 > 0)
            {
                for (int i = 0; i < hitCount_attack2; i++)
                {
                    hitCharacter = raycastHit2DArray_attack2[i].GetCharacter();
                    if (hitCharacter == null) continue;
                    if (hitCharacter.Extension.TeamType == character.Extension.TeamType) continue;

                    #region [(1)攻击目标在地面]
                    if ((attack2.attackData.targetType & AttackTargetType.ToGround) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack2.Add(hitCharacter);
                            continue;
                        }
                    }
                    #endregion
                    #region [(2)攻击目标在空中]
                    if ((attack2.attackData.targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                    {
                        myTargetList_attack2.Add(hitCharacter);
                    }
                    #endregion
                    #region [(3)攻击目标是建筑]
                    else if ((attack2.attackData.targetType & AttackTargetType.ToBuilding) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack2.Add(hitCharacter);
                        }
                        else
                        {
                            //do nothing
                        }
                    }
                    #endregion
                }
            }
        }

        // Distance runs from this character's FrontPoint to the nearer of the target's FrontPoint
        // and BackPoint: 1.2 and 1.8 give 1.2. Seeding with entry 0 and then comparing with strict
        // less-than means the earliest of equally near targets wins.
        if (myTargetList_attack1.Count > 0)
        {
            minDistanceCharacter_attack1 = myTargetList_attack1[0];
            minDistance_attack1 = Mathf.Min((character.Extension.FrontPoint - myTargetList_attack1[0].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_attack1[0].Extension.BackPoint).magnitude);
        }
        for (int i = 0; i < myTargetList_attack1.Count; i++)
        {
            distanceCache = Mathf.Min((character.Extension.FrontPoint - myTargetList_attack1[i].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_attack1[i].Extension.BackPoint).magnitude);
            if (distanceCache < minDistance_attack1)
            {
                minDistanceCharacter_attack1 = myTargetList_attack1[i];
                minDistance_attack1 = distanceCache;
            }
        }
        // Same nearest-target search for the second slot's list.
        if (myTargetList_attack2.Count > 0)
        {
            minDistanceCharacter_attack2 = myTargetList_attack2[0];
            minDistance_attack2 = Mathf.Min((character.Extension.FrontPoint - myTargetList_attack2[0].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_attack2[0].Extension.BackPoint).magnitude);
        }
        for (int i = 0; i < myTargetList_attack2.Count; i++)
        {
            distanceCache = Mathf.Min((character.Extension.FrontPoint - myTargetList_attack2[i].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_attack2[i].Extension.BackPoint).magnitude);
            if (distanceCache < minDistance_attack2)
            {
                minDistanceCharacter_attack2 = myTargetList_attack2[i];
                minDistance_attack2 = distanceCache;
            }
        }

        // Priority order is a Skill-type attack1, then a Skill-type attack2, then either slot
        // regardless of type, in slot order. Each needs a target in its own list, a CurrentCD
        // below zero, and no attack already running.
        if (attack1 != null && attack1.attackData.attackType == AttackType.Skill)
        {
            if (minDistanceCharacter_attack1 != null && attack1.CurrentCD < 0 && !character.Extension.Attacks.IsAttacking)
            {
                // The target and slot index (0 here, 1 for attack2) go to the attack controller,
                // and the character turns toward the target. The scan then stops, so warning stays
                // false and Decide walks toward the side SwitchDirection set.
                attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack1, 0);
                PrepareAttack = true;
                SwitchDirection(minDistanceCharacter_attack1);
                RefreshDebugLog(0);
                return;
            }
        }

        if (attack2 != null && attack2.attackData.attackType == AttackType.Skill)
        {
            if (minDistanceCharacter_attack2 != null && attack2.CurrentCD < 0 && !character.Extension.Attacks.IsAttacking)
            {
                attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack2, 1);
                PrepareAttack = true;
                SwitchDirection(minDistanceCharacter_attack2);
                RefreshDebugLog(1);
                return;
            }
        }

        if (attack1 != null)
        {
            if (minDistanceCharacter_attack1 != null && attack1.CurrentCD < 0 && !character.Extension.Attacks.IsAttacking)
            {
                attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack1, 0);
                PrepareAttack = true;
                SwitchDirection(minDistanceCharacter_attack1);
                RefreshDebugLog(0);
                return;
            }
        }

        if (attack2 != null)
        {
            if (minDistanceCharacter_attack2 != null && attack2.CurrentCD < 0 && !character.Extension.Attacks.IsAttacking)
            {
                attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack2, 1);
                PrepareAttack = true;
                SwitchDirection(minDistanceCharacter_attack2);
                RefreshDebugLog(1);
                return;
            }
        }

        #region [Check reloading]
        // Reload check: no attack was staged, but a target inside range means the character should
        // hold. A negative radius marks an unused slot, so only the other slot's nearest distance
        // is compared.
        float attackDistance = -1;
        if (character.CharacterData.attackDistance_1 < 0)
        {
            attackDistance = character.CharacterData.attackDistance_2;
            if (attackDistance > minDistance_attack2)
            {
                hasFindOpponentButCDisNotOver = true;
                // Setting justStopRun and clearing stupidWaitInvoked makes Sense schedule the
                // random think delay and return false until it ends.
                justStopRun = true;
                stupidWaitInvoked = false;
                return;
            }
        }
        if (character.CharacterData.attackDistance_2 < 0)
        {
            attackDistance = character.CharacterData.attackDistance_1;
            if (attackDistance > minDistance_attack1)
            {
                hasFindOpponentButCDisNotOver = true;
                justStopRun = true;
                stupidWaitInvoked = false;
                return;
            }
        }

        // With both slots in use, the larger radius is compared against both nearest distances.
        // For radii 2 and 5 with the nearest attack1 target at 1.5, 5 > 1.5 holds. A radius of
        // exactly zero matches none of the three checks.
        if (character.CharacterData.attackDistance_1 > 0 && character.CharacterData.attackDistance_2 > 0)
        {
            attackDistance = Mathf.Max(character.CharacterData.attackDistance_1, character.CharacterData.attackDistance_2);
            if (attackDistance > minDistance_attack1 || attackDistance > minDistance_attack2)
            {
                hasFindOpponentButCDisNotOver = true;
                justStopRun = true;
                stupidWaitInvoked = false;
                return;
            }
        }
        #endregion [Check reloading]

        #region [Warning attack]
        // The warning scan uses warningDistance and the character-level targetType. Unlike the
        // attack scans, it also skips the character itself explicitly.
        hitCount_warning = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), character.CharacterData.warningDistance, Vector2.zero, raycastHit2DArray_warning, 0);
        if (hitCount_warning > 0)
        {
            for (int i = 0; i < hitCount_warning; i++)
            {
                hitCharacter = raycastHit2DArray_warning[i].GetCharacter();
                if (hitCharacter == null) continue;
                if (hitCharacter == character) continue;
                if (hitCharacter.Extension.TeamType == character.Extension.TeamType) continue;

                #region [(1)攻击目标在地面]
                if ((targetType & AttackTargetType.ToGround) != 0)
                {
                    if (hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                    {
                        // The Character of the same hit is fetched again through the extension
                        // method and added.
                        myTargetList_warning.Add(ExtensionMethods.GetCharacter(raycastHit2DArray_warning[i]));
                        continue;
                    }
                }
                #endregion
                #region [(2)攻击目标在空中]
                if ((targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                {
                    myTargetList_warning.Add(ExtensionMethods.GetCharacter(raycastHit2DArray_warning[i]));
                }
                #endregion
                #region [(3)攻击目标是建筑]
                else if ((targetType & AttackTargetType.ToBuilding) != 0)
                {
                    if (hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                    {
                        myTargetList_warning.Add(ExtensionMethods.GetCharacter(raycastHit2DArray_warning[i]));
                    }
                    else
                    {
                        //do nothing
                    }
                }
                #endregion
            }

            // warning becomes true exactly when at least one filtered target lies in the warning
            // radius.
            if (myTargetList_warning.Count > 0)
            {
                warning = true;
            }

            if (myTargetList_warning.Count > 0)
            {
                minDistanceCharacter_warning = myTargetList_warning[0];
                minDistance_warning = Mathf.Min((character.Extension.FrontPoint - myTargetList_warning[0].Extension.FrontPoint).magnitude,
                                        (character.Extension.FrontPoint - myTargetList_warning[0].Extension.BackPoint).magnitude);
            }
            else
            {
                // Hits existed but none passed the filter, so side 0 sends Decide to the
                // base-direction fallback.
                minDistanceCharacterIsInMyLeftOrRight = 0;
                return;
            }
            for (int i = 0; i < myTargetList_warning.Count; i++)
            {
                distanceCache = Mathf.Min((character.Extension.FrontPoint - myTargetList_warning[i].Extension.FrontPoint).magnitude,
                (character.Extension.FrontPoint - myTargetList_warning[i].Extension.BackPoint).magnitude);
                if (distanceCache < minDistance_warning)
                {
                    minDistanceCharacter_warning = myTargetList_warning[i];
                    minDistance_warning = distanceCache;
                }
            }

            //决定朝哪个方向走
            if (minDistanceCharacter_warning.transform.position.x > character.transform.position.x)
            {
                minDistanceCharacterIsInMyLeftOrRight = 1;
            }
            else
            {
                minDistanceCharacterIsInMyLeftOrRight = -1;
            }
            // Any warning target, not just the nearest, that is closer than mininumDistance on the
            // x axis sets lessThanMinimumDistance. For example, x values 2.0 and 2.25 differ by
            // 0.25, which is below 0.3, so Decide stops the character.
            for (int i = 0; i < myTargetList_warning.Count; i++)
            {
                if (Mathf.Abs(myTargetList_warning[i].transform.position.x - character.transform.position.x) < mininumDistance)
                {
                    lessThanMinimumDistance = true;
                }
            }
        }
        else
        {
            // With no hits at all, players default to walking right and opponents to walking left.
            if (character.Extension.TeamType == TeamType.Player)
            {
                minDistanceCharacterIsInMyLeftOrRight = 1;
            }
            if (character.Extension.TeamType == TeamType.Opponent)
            {
                minDistanceCharacterIsInMyLeftOrRight = -1;
            }
        }
        #endregion [Warning attack]
    }

    /// <summary>
    /// Records the side for Decide and turns the character. A target at equal x counts as left
    /// (-1).
    /// </summary>
    private void SwitchDirection(Character target)
    {
        if (target.transform.position.x > character.transform.position.x)
        {
            minDistanceCharacterIsInMyLeftOrRight = 1;
            character.Extension.SwitchDirection(1);
        }
        else
        {
            minDistanceCharacterIsInMyLeftOrRight = -1;
            character.Extension.SwitchDirection(-1);
        }
    }

    /// <summary>
    /// Copies the scan counts, nearest targets and chosen slot into the debug component. It runs
    /// before the warning scan, so warningNum reads the list just cleared.
    /// </summary>
    private void RefreshDebugLog(int skillIndex)
    {
        debugLog.warningNum = myTargetList_warning.Count;
        debugLog.attack1Num = myTargetList_attack1.Count;
        debugLog.attack2Num = myTargetList_attack2.Count;
        debugLog.MinDistanceCharacter1 = minDistanceCharacter_attack1;
        debugLog.MinDistanceCharacter2 = minDistanceCharacter_attack2;
        debugLog.SkillIndex = skillIndex;
    }
    #endregion
}
