/*
 * Drives one battle character automatically by turning nearby enemies into a state and movement
 * input. Sense decides whether the AI may act; Decide calls FindTarget and converts its results
 * into a CharacterState plus movement input. FindTarget scans three circles around the character
 * (attack 1 range, attack 2 range and warning range), keeps qualifying enemies, picks the nearest
 * ones, chooses a side to face and may queue an attack. The methods share fields that FindTarget
 * clears and refills on every pass, except the side flag, which can carry over. When an enemy is
 * close enough, FindTarget sets justStopRun and clears stupidWaitInvoked. The next Sense then
 * schedules WaitStupidTimeOver after a random delay and returns false until that callback clears
 * justStopRun.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动战斗 AI 设计说明
///
///     功能描述
///         每一个英雄持有一个AI,用于实现自由战斗
///
///     AI逻辑
///         在AI的Sense()方法中会随机开启一个定时器，在该定时器结束之前英雄什么也不做，以随机的方式表现出人的行为不可预测性。
///         定时器结束之后 AI 开始检测是否存在敌人
///             如果存在则获取最近的敌人的坐标，并与自身坐标做运算得到一个方向向量，将该方向向量赋值给英雄当前的移动向量，令AI决策英雄向该方向移动
///             如果不存在则使AI决策英雄处于静止状态
/// </summary>
public class AI_Mx104 : ZendaRa.StrategyGameKit.AI
{
    /// <summary>
    /// Active attacks bound in Init to AttackList[0] and AttackList[1]. A null slot skips that
    /// attack's range scan and its trigger in FindTarget.
    /// </summary>
    private ZendaRa.StrategyGameKit.Attack attack1;
    private ZendaRa.StrategyGameKit.Attack attack2;
    /// <summary>
    /// Attack config keyed by attack id. Init indexes it directly, so each id other than "-1" must
    /// be a key.
    /// </summary>
    private Dictionary<string, ZendaRa.StrategyGameKit.AttackData> attackDataDictionary;
    private Attacks_Customized attacks_Mx100;
    private GameObject skeleton;
    private Transform aimPoint;

    /// <summary>
    /// Both property overrides only forward to the base implementation.
    /// </summary>
    public override ZendaRa.StrategyGameKit.CharacterPart DamagePart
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

    public override ZendaRa.StrategyGameKit.Character CurrentTarget
    {
        get
        {
            return base.CurrentTarget;
        }

        set
        {
            base.CurrentTarget = value;
        }
    }

    public DebugLog debugLog;

    /// <summary>
    /// Bounds, in seconds, of the random wait that Sense schedules after the hero stops near a
    /// target. Random.Range with floats can return either bound.
    /// </summary>
    public float StupidTimeMin;

    public float StupidTimeMax;
    /// <summary>
    /// False means the next Sense must schedule WaitStupidTimeOver. Sense sets it back to true as
    /// it schedules, so each stop yields one timer.
    /// </summary>
    private bool stupidWaitInvoked;

    private CharacterState decideResult;

    /// <summary>
    /// Nearest valid enemy per scan, or null when that scan kept nothing. In that case the matching
    /// minDistance stays float.MaxValue, so no range comparison in FindTarget can pass.
    /// </summary>
    private ZendaRa.StrategyGameKit.Character minDistanceCharacter_attack1;
    private ZendaRa.StrategyGameKit.Character minDistanceCharacter_attack2;
    private ZendaRa.StrategyGameKit.Character minDistanceCharacter_warning;
    private float minDistance_attack1;
    private float minDistance_attack2;
    private float minDistance_warning;
    /// <summary>
    /// Side of the chosen target: 1 is right, -1 is left, and 0 sends Decide toward the opposing
    /// base. FindTarget does not clear it at the start, so a pass that sets none of its branches
    /// leaves the previous value.
    /// </summary>
    private int minDistanceCharacterIsInMyLeftOrRight;
    private float distanceCache;

    private ZendaRa.StrategyGameKit.Character hitCharacter;
    private AttackTargetType targetType;

    protected List<ZendaRa.StrategyGameKit.Character> opponentTeamList;
    protected List<ZendaRa.StrategyGameKit.Character> playerTeamList;
    private int layerMask;
    private int hitCount_warning;
    private int hitCount_attack1;
    private int hitCount_attack2;

    /// <summary>
    /// Set by FindTarget when the warning list is non-empty. Decide then steers straight at a
    /// target instead of along the x axis.
    /// </summary>
    private bool warning;
    public bool IsWarning
    {
        get
        {
            return this.warning;
        }
    }

    private bool warningRangeHasTarget;

    public bool WarningRangeHasTarget
    {
        get { return this.warningRangeHasTarget; }
    }

    /// <summary>
    /// true 表示此英雄有检测到对手
    /// false 表示此英雄没有检测到对手
    /// </summary>
    private bool hasFindOpponentButCDisNotOver;

    /// <summary>
    /// 英雄开始释放技能
    /// 一般来说一个英雄一次只能释放一种技能
    /// </summary>
    public bool PrepareAttack;
    /// <summary>
    /// Per-range enemy lists, cleared and refilled on each FindTarget pass and reused rather than
    /// reallocated.
    /// </summary>
    private List<ZendaRa.StrategyGameKit.Character> myTargetList_attack1;
    private List<ZendaRa.StrategyGameKit.Character> myTargetList_attack2;
    private List<ZendaRa.StrategyGameKit.Character> myTargetList_warning;
    /// <summary>
    /// Fixed 100-slot buffers for CircleCastNonAlloc. Hits past the 100th are not returned, so a
    /// crowded circle sees at most 100 colliders.
    /// </summary>
    private RaycastHit2D[] raycastHit2DArray_attack1;
    private RaycastHit2D[] raycastHit2DArray_attack2;
    private RaycastHit2D[] raycastHit2DArray_warning;

    /// <summary>
    /// Sky-type subset of the warning list and its nearest member. When that member is set, Decide
    /// steers at it, and attack 1 may fire only while it is non-null.
    /// </summary>
    private List<ZendaRa.StrategyGameKit.Character> mySkyTargetList;
    private ZendaRa.StrategyGameKit.Character myMinDistanceSkyTarget;
    private float myMinDistanceSkyTargetDistance;
    private int myMinDistanceSkyTargetInstanceId;
    /// <summary>
    /// While true, Sense returns false, so no new decision is made. FindTarget sets it when a
    /// target is in reach, and WaitStupidTimeOver clears it.
    /// </summary>
    private bool justStopRun;

    /// <summary>
    /// Clears the per-pass lists and the side flag. Setting stupidWaitInvoked true stops the next
    /// Sense from scheduling a wait, while justStopRun keeps its current value.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        this.stupidWaitInvoked = true;
        this.minDistanceCharacterIsInMyLeftOrRight = 0;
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
        if (mySkyTargetList != null)
        {
            mySkyTargetList.Clear();
        }
    }

    /// <summary>
    /// Creates the reusable lists and hit buffers, caches the attack config and child objects, and
    /// binds attack slots. Slot 1 maps to AttackList[0] and slot 2 to AttackList[1]. It must run
    /// before Sense or Decide, because FindTarget clears these lists without null checks.
    /// </summary>
    public override void Init(ZendaRa.StrategyGameKit.Character character)
    {
        base.Init(character);
        myTargetList_attack1 = new List<ZendaRa.StrategyGameKit.Character>();
        myTargetList_attack2 = new List<ZendaRa.StrategyGameKit.Character>();
        myTargetList_warning = new List<ZendaRa.StrategyGameKit.Character>();

        mySkyTargetList = new List<ZendaRa.StrategyGameKit.Character>();
        raycastHit2DArray_attack1 = new RaycastHit2D[100];
        raycastHit2DArray_attack2 = new RaycastHit2D[100];
        raycastHit2DArray_warning = new RaycastHit2D[100];

        attackDataDictionary = ZendaRa.StrategyGameKit.StrategyGameData.Instance.attackDataConfig.attackDataDictionary;

        this.skeleton = this.transform.Find("Skeleton").gameObject;
        this.aimPoint = this.transform.FindDeepChild("AimPoint");
        // Passing true also finds a DebugLog on inactive children. RefreshDebugLog writes into
        // this component.
        this.debugLog = this.GetComponentInChildren<DebugLog>(true);

        // An id of "-1" means the slot has no attack. Any other id is looked up with the
        // dictionary indexer, which throws when the key is missing. A passive attack leaves the
        // slot unassigned, so the AI never triggers it.
        if (character.CharacterData.attackId_1.Equals("-1"))
        {
            attack1 = null;
        }
        else
        {
            if (attackDataDictionary[character.CharacterData.attackId_1].attackType != ZendaRa.StrategyGameKit.AttackType.PassiveAttack)
            {
                attack1 = character.Extension.Attacks.AttackList[0];
            }
        }

        if (character.CharacterData.attackId_2.Equals("-1"))
        {
            attack2 = null;
        }
        else
        {
            if (attackDataDictionary[character.CharacterData.attackId_2].attackType != ZendaRa.StrategyGameKit.AttackType.PassiveAttack)
            {
                attack2 = character.Extension.Attacks.AttackList[1];
            }
        }

        attacks_Mx100 = character.Extension.Attacks;
        // Target flags for the warning scan only. The two attack scans use each attack's own
        // attackData.targetType.
        this.targetType = character.CharacterData.targetType;
        // No wait is pending at start, so the first Sense does not schedule one.
        this.stupidWaitInvoked = true;
    }

    /// <summary>
    /// 愚蠢等待时间结束后的回调
    /// </summary>
    private void WaitStupidTimeOver()
    {
        // Runs through Invoke by method name from Sense. Clearing the flag lets Sense return true
        // again.
        this.justStopRun = false;
    }

    public override bool Sense()
    {
        if (character.Extension.JustBorn)
        {
            return false;
        }
        // Scheduling happens before the justStopRun check so the timer starts on the very call
        // that blocks. If the check came first, justStopRun would never be cleared.
        if (!this.stupidWaitInvoked)
        {
            this.stupidWaitInvoked = true;
            base.Invoke("WaitStupidTimeOver", UnityEngine.Random.Range(this.StupidTimeMin, this.StupidTimeMax));
        }

        if (this.justStopRun)
        {
            return false;
        }

        // These are also the only two states Decide returns besides the game-over case. The AI
        // therefore keeps deciding while the hero stands or walks, and returns false in any other
        // state.
        if (character.State == CharacterState.GROUND || character.State == CharacterState.IDLE_FIGHT)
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
    /// After GameOver it always stands. Otherwise it refreshes targets, then either stands
    /// (IDLE_FIGHT) facing the chosen side or walks (GROUND). While walking, Input.Axis is a unit
    /// vector at a target when one is in warning range, and straight left or right otherwise.
    /// </summary>
    public override CharacterState Decide()
    {
        if (this.GameOver)
        {
            return CharacterState.IDLE_FIGHT;
        }
        this.FindTarget();

        // 如果有找到敌人但是 CD 没准备好
        // 那么我们将返回idle_Fight让英雄站立不动
        // 否则就向要往敌人那走
        if (hasFindOpponentButCDisNotOver)
        {
            // Standing still still turns the hero toward the side FindTarget chose. With side 0
            // the facing is left as it was.
            this.decideResult = CharacterState.IDLE_FIGHT;
            if (minDistanceCharacterIsInMyLeftOrRight == -1)
            {
                character.Extension.SwitchDirection(-1);
            }
            else if (minDistanceCharacterIsInMyLeftOrRight == 1)
            {
                character.Extension.SwitchDirection(1);
            }
        }
        else
        {
            this.decideResult = CharacterState.GROUND;
            character.Input.AxisState = ZendaRa.StrategyGameKit.ButtonState.DOWN_OR_HELD;
            if (minDistanceCharacterIsInMyLeftOrRight == -1)
            {
                if (warning)
                {
                    // A sky target takes priority over the nearest warning target. Example: self
                    // at (0,0) and target at (3,4) give an Axis of (0.6,0.8).
                    if (myMinDistanceSkyTarget != null)
                    {
                        character.Input.Axis = (myMinDistanceSkyTarget.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                }
                else
                {
                    character.Input.Axis = Vector2.left;
                }
                character.Extension.SwitchDirection(-1);
            }
            else if (minDistanceCharacterIsInMyLeftOrRight == 1)
            {
                if (warning)
                {
                    if (myMinDistanceSkyTarget != null)
                    {
                        character.Input.Axis = (myMinDistanceSkyTarget.transform.position - character.transform.position).ToVector2().normalized;
                    }
                    else
                    {
                        character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                    }
                }
                else
                {
                    character.Input.Axis = Vector2.right;
                }
                character.Extension.SwitchDirection(1);
            }
            else
            {
                // FindTarget yields side 0 when the warning circle hit colliders but none
                // qualified, and the hero then walks toward the opposing base by comparing x. An
                // opponent right of the player base goes left, otherwise right; a player does the
                // same against the enemy base.
                if (character.Extension.TeamType == TeamType.Opponent)
                {
                    if (this.transform.position.x > FightSceneManager.Instance.PlayerBase.transform.position.x)
                    {
                        if (warning)
                        {
                            character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                        }
                        else
                        {
                            character.Input.Axis = Vector2.left;
                        }
                        character.Extension.SwitchDirection(-1);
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
                        character.Extension.SwitchDirection(1);
                    }
                }
                else
                {
                    if (this.transform.position.x > FightSceneManager.Instance.EnemyBase.transform.position.x)
                    {
                        if (warning)
                        {
                            character.Input.Axis = (minDistanceCharacter_warning.transform.position - character.transform.position).ToVector2().normalized;
                        }
                        else
                        {
                            character.Input.Axis = Vector2.left;
                        }
                        character.Extension.SwitchDirection(-1);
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
                        character.Extension.SwitchDirection(1);
                    }
                }
            }
        }

        return this.decideResult;
    }

    public override void Damaged(ZendaRa.StrategyGameKit.DamageInfo info)
    {
        base.Damaged(info);
    }

    public override void Killed(ZendaRa.StrategyGameKit.DamageInfo info)
    {
        base.Killed(info);
    }

    /// <summary>
    /// Runs once per Decide. It resets per-pass state, scans both attack ranges, picks the nearest
    /// target per attack, then scans the warning range and chooses a side. Finally it either queues
    /// an attack, marks a stand-still, or falls through to movement. Every early return leaves
    /// hasFindOpponentButCDisNotOver false, so Decide moves.
    /// </summary>
    private void FindTarget()
    {
        this.minDistanceCharacter_attack1 = null;
        this.minDistanceCharacter_attack2 = null;
        this.minDistanceCharacter_warning = null;

        this.myMinDistanceSkyTarget = null;

        this.minDistance_attack1 = float.MaxValue;
        this.minDistance_attack2 = float.MaxValue;
        this.minDistance_warning = float.MaxValue;

        this.hitCharacter = null;
        this.hitCount_warning = 0;
        this.hitCount_attack1 = 0;
        this.hitCount_attack2 = 0;
        this.warning = false;
        this.hasFindOpponentButCDisNotOver = false;

        // Becomes true again only on a pass that calls PrepareAttackData.
        this.PrepareAttack = false;

        myTargetList_attack1.Clear();
        myTargetList_attack2.Clear();
        myTargetList_warning.Clear();

        mySkyTargetList.Clear();

        this.opponentTeamList = ZendaRa.StrategyGameKit.CharacterLoader.Instance.OpponentTeamList;
        this.playerTeamList = ZendaRa.StrategyGameKit.CharacterLoader.Instance.PlayerTeamList;

        // 这里采用直接计算判定范围的方式来确定是否检测到对手
        if (attack1 != null)
        {
            // A cast with zero direction and zero distance reports the colliders overlapping a
            // circle of radius attackDistance_1 at the character's centre. The count is capped by
            // the 100-slot buffer.
            hitCount_attack1 = Physics2D.CircleCastNonAlloc(new Vector2(this.transform.position.x, this.transform.position.y), character.CharacterData.attackDistance_1, Vector2.zero, this.raycastHit2DArray_attack1, 0);
            if (hitCount_attack1 > 0)
            {
                for (int i = 0; i < hitCount_attack1; i++)
                {
                    hitCharacter = raycastHit2DArray_attack1[i].GetCharacter();
                    if (hitCharacter == null)
                    {
                        continue;
                    }
                    // Same-team hits, including the hero itself, are skipped here, so this scan
                    // needs no separate self check.
                    if(hitCharacter.Extension.TeamType == character.Extension.TeamType)
                    {
                        continue;
                    }
                    // Filter by flags: ToGround accepts Ground and Base, ToSky accepts Sky, and
                    // ToBuilding accepts Building and Base. The continue after a ground match
                    // stops a Base from being added twice when both ToGround and ToBuilding are
                    // set.
                    if ((attack1.attackData.targetType & AttackTargetType.ToGround) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack1.Add(hitCharacter);
                            continue;
                        }
                    }
                    if ((attack1.attackData.targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                    {
                        myTargetList_attack1.Add(hitCharacter);
                    }
                    else if((attack1.attackData.targetType & AttackTargetType.ToBuilding) != 0)
                    {
                        if(hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack1.Add(hitCharacter);
                        }
                    }
                }
            }
        }

        // Same scan and filter for attack 2, using its own radius and flags.
        if (attack2 != null)
        {
            hitCount_attack2 = Physics2D.CircleCastNonAlloc(new Vector2(this.transform.position.x, this.transform.position.y), character.CharacterData.attackDistance_2, Vector2.zero, this.raycastHit2DArray_attack2, 0);
            if (hitCount_attack2 > 0)
            {
                for (int i = 0; i < hitCount_attack2; i++)
                {
                    hitCharacter = raycastHit2DArray_attack2[i].GetCharacter();
                    if (hitCharacter == null)
                    {
                        continue;
                    }
                    if (hitCharacter.Extension.TeamType == character.Extension.TeamType)
                    {
                        continue;
                    }
                    if ((attack2.attackData.targetType & AttackTargetType.ToGround) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack2.Add(hitCharacter);
                            continue;
                        }
                    }
                    if ((attack2.attackData.targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                    {
                        myTargetList_attack2.Add(hitCharacter);
                    }
                    else if ((attack2.attackData.targetType & AttackTargetType.ToBuilding) != 0)
                    {
                        if (hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                        {
                            myTargetList_attack2.Add(hitCharacter);
                        }
                    }
                }
            }
        }

        // 计算出技能1的攻击目标
        if (myTargetList_attack1.Count > 0)
        {
            // Distance runs from the hero's FrontPoint to the nearer of the target's FrontPoint
            // and BackPoint, not from the cast centre. Example: own front at (0,0), target front
            // at (3,0) and back at (4,0) give 3. Seeding with index 0 and comparing with a strict
            // < keeps the first of equally near targets.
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

        // 计算出技能2的攻击目标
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

        // 警戒范围检测
        // 警戒范围内，有没有角色活着
        hitCount_warning = Physics2D.CircleCastNonAlloc(new Vector2(this.transform.position.x, this.transform.position.y), character.CharacterData.warningDistance, Vector2.zero, this.raycastHit2DArray_warning, 0);
        // The warning scan uses warningDistance and the character's own targetType. Unlike the
        // attack scans, it also skips the hero by reference.
        if (hitCount_warning > 0)
        {
            for (int i = 0; i < hitCount_warning; i++)
            {
                // 将检测到的类型转换为角色类
                hitCharacter = raycastHit2DArray_warning[i].GetCharacter();

                if(hitCharacter == null)
                {
                    continue;
                }
                if(hitCharacter == this.character)
                {
                    continue;
                }
                // 保证不选择自己阵营的对象
                if (hitCharacter.Extension.TeamType == character.Extension.TeamType)
                {
                    continue;
                }
                if ((targetType & AttackTargetType.ToGround) != 0)
                {
                    if(hitCharacter.CharacterData.selfType == CharacterType.Ground || hitCharacter.CharacterData.selfType == CharacterType.Base)
                    {
                        myTargetList_warning.Add(raycastHit2DArray_warning[i].GetCharacter());
                        continue;
                    }
                }
                if ((targetType & AttackTargetType.ToSky) != 0 && hitCharacter.CharacterData.selfType == CharacterType.Sky)
                {
                    myTargetList_warning.Add(raycastHit2DArray_warning[i].GetCharacter());
                }
                else if ((targetType & AttackTargetType.ToBuilding) != 0)
                {
                    if(hitCharacter.CharacterData.selfType == CharacterType.Building || hitCharacter.CharacterData.selfType == CharacterType.Base)
                    {
                        myTargetList_warning.Add(raycastHit2DArray_warning[i].GetCharacter());
                    }
                }
            }
            if(myTargetList_warning.Count > 0)
            {
                warning = true;
            }

            // Sky targets are collected separately because a nearest sky target overrides the
            // nearest warning target, both for steering and for which attack may fire.
            for (int i = 0; i < myTargetList_warning.Count; i++)
            {
                if(myTargetList_warning[i].CharacterData.selfType == CharacterType.Sky)
                {
                    mySkyTargetList.Add(myTargetList_warning[i]);
                }
            }
            if(mySkyTargetList.Count > 0)
            {
                myMinDistanceSkyTargetDistance = Mathf.Min((character.Extension.FrontPoint - mySkyTargetList[0].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - mySkyTargetList[0].Extension.BackPoint).magnitude);
                myMinDistanceSkyTarget = mySkyTargetList[0];
                for(int i = 0; i < mySkyTargetList.Count; i++)
                {
                    distanceCache = Mathf.Min((character.Extension.FrontPoint - mySkyTargetList[i].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - mySkyTargetList[i].Extension.BackPoint).magnitude);
                    if(distanceCache < myMinDistanceSkyTargetDistance)
                    {
                        myMinDistanceSkyTargetDistance = distanceCache;
                        myMinDistanceSkyTarget = mySkyTargetList[i];
                    }
                }
            }

            // With a sky target, the hero turns toward it at once through SwitchDirection.
            // Otherwise only the side flag is set here, and Decide does the turning.
            if (myMinDistanceSkyTarget != null)
            {
                SwitchDirection(myMinDistanceSkyTarget);
                if (myMinDistanceSkyTarget.transform.position.x > character.transform.position.x)
                {
                    minDistanceCharacterIsInMyLeftOrRight = 1;
                }
                else
                {
                    minDistanceCharacterIsInMyLeftOrRight = -1;
                }
            }
            else
            {
                if (myTargetList_warning.Count > 0)
                {
                    minDistanceCharacter_warning = myTargetList_warning[0];
                    minDistance_warning = Mathf.Min((character.Extension.FrontPoint - myTargetList_warning[0].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_warning[0].Extension.BackPoint).magnitude);
                }
                else
                {
                    // Hits existed but none qualified, so the side becomes 0. The early return
                    // skips the attack and stand-still checks, and Decide walks toward the
                    // opposing base.
                    minDistanceCharacterIsInMyLeftOrRight = 0;
                    return;
                }
                for (int i = 0; i < myTargetList_warning.Count; i++)
                {
                    distanceCache = Mathf.Min((character.Extension.FrontPoint - myTargetList_warning[i].Extension.FrontPoint).magnitude, (character.Extension.FrontPoint - myTargetList_warning[i].Extension.BackPoint).magnitude);
                    if (distanceCache < minDistance_warning)
                    {
                        minDistanceCharacter_warning = myTargetList_warning[i];
                        minDistance_warning = distanceCache;
                    }
                }

                if (minDistanceCharacter_warning.transform.position.x > character.transform.position.x)
                {
                    minDistanceCharacterIsInMyLeftOrRight = 1;
                }
                else
                {
                    minDistanceCharacterIsInMyLeftOrRight = -1;
                }
            }
        }
        else
        {
            // Nothing touched the warning circle, so players default to the right and opponents to
            // the left. The pass then continues to the attack checks, since attack ranges can
            // reach beyond the warning range.
            if (character.Extension.TeamType == TeamType.Player)
            {
                minDistanceCharacterIsInMyLeftOrRight = 1;
            }
            if (character.Extension.TeamType == TeamType.Opponent)
            {
                minDistanceCharacterIsInMyLeftOrRight = -1;
            }
        }


        // When attack 1 has no target but a sky enemy is in warning range, the hero faces that
        // enemy and returns without attacking or standing. The loop keeps the last sky entry in
        // list order, not the nearest, and overwrites minDistanceCharacter_warning.
        bool exceptionCD = false;
        if (minDistanceCharacter_attack1 == null)
        {
            for (int i = 0; i < myTargetList_warning.Count; i++)
            {
                if(myTargetList_warning[i].CharacterData.selfType == CharacterType.Sky)
                {
                    exceptionCD = true;
                    minDistanceCharacter_warning = myTargetList_warning[i];
                }
            }
            if (exceptionCD)
            {
                SwitchDirection(minDistanceCharacter_warning);
                return;
            }
        }

        // 判断是否有发现可攻击目标
        if (attack1 != null && minDistanceCharacter_attack1 != null && attack1.CurrentCD < 0 && myMinDistanceSkyTarget != null && !character.Extension.Attacks.IsAttacking)
        {
            // Attack 1 fires only while a sky enemy is in warning range, and attack 2 only while
            // none is. Both need a target in range, a CurrentCD below zero (exactly zero does not
            // pass) and no attack in progress. The slot index passed matches the AttackList
            // position. After queuing, hasFindOpponentButCDisNotOver stays false, so Decide still
            // returns GROUND.
            attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack1, 0);
            this.PrepareAttack = true;
            SwitchDirection(minDistanceCharacter_attack1);
            this.RefreshDebugLog(0);
            return;
        }
        else if (attack2 != null && minDistanceCharacter_attack2 != null && attack2.CurrentCD < 0 && myMinDistanceSkyTarget == null && !character.Extension.Attacks.IsAttacking)
        {
            attacks_Mx100.PrepareAttackData(minDistanceCharacter_attack2, 1);
            this.PrepareAttack = true;
            SwitchDirection(minDistanceCharacter_attack2);
            this.RefreshDebugLog(1);
            return;
        }

        // A negative attack distance marks an empty weapon slot. If a usable range exceeds the
        // nearest target's distance, the hero stands: Decide returns IDLE_FIGHT, and the next
        // Sense schedules a random wait during which it returns false. With no target the distance
        // stays float.MaxValue, so no stop is triggered.
        float attackDistance = -1;
        if (this.character.CharacterData.attackDistance_1 < 0)
        {
            // 如果自己装备的是单个武器
            // 如果自己的攻击距离比敌人距离还短
            // 但是技能又没转好
            attackDistance = this.character.CharacterData.attackDistance_2;
            if (attackDistance > this.minDistance_attack2)
            {
                // 那么将 hasFindOpponent 为 true
                // 这样应用AI的角色将会先站着不动
                // 不会去追赶敌人
                this.hasFindOpponentButCDisNotOver = true;
                this.justStopRun = true;
                this.stupidWaitInvoked = false;
                return;
            }
        }
        if (this.character.CharacterData.attackDistance_2 < 0)
        {
            attackDistance = this.character.CharacterData.attackDistance_1;
            if (attackDistance > this.minDistance_attack1)
            {
                this.hasFindOpponentButCDisNotOver = true;
                this.justStopRun = true;
                this.stupidWaitInvoked = false;
                return;
            }
        }
        // With two weapons, the larger range is tested against both nearest distances. Example:
        // ranges 2 and 5 with an attack 1 target at 1.5 give 5 > 1.5, so the hero stands. A range
        // of exactly 0 in either slot skips this branch. Distances are measured from FrontPoint,
        // so a target inside the cast circle can still measure beyond the range and cause no stop.
        if (this.character.CharacterData.attackDistance_1 > 0 && this.character.CharacterData.attackDistance_2 > 0)
        {
            // 上面的条件不满足说明自己有2把武器
            // 那么取收到两把武器影响最大的那把武器的攻击距离
            attackDistance = Mathf.Max(this.character.CharacterData.attackDistance_1, this.character.CharacterData.attackDistance_2);
            if (attackDistance > this.minDistance_attack1 || attackDistance > this.minDistance_attack2)
            {
                this.hasFindOpponentButCDisNotOver = true;
                this.justStopRun = true;
                this.stupidWaitInvoked = false;
                return;
            }
        }
        // Reached only when no attack was queued and no stop was set. The -1 records that no skill
        // was chosen.
        this.RefreshDebugLog(-1);
    }

    /// <summary>
    /// 英雄根据对手位置进行朝向切换
    /// </summary>
    /// <param name="target">Target.</param>
    private void SwitchDirection(ZendaRa.StrategyGameKit.Character target)
    {
        // Keeps the side flag and the hero's facing in step. A target at exactly the hero's x
        // counts as left (-1).
        if (target.transform.position.x > this.character.transform.position.x)
        {
            this.minDistanceCharacterIsInMyLeftOrRight = 1;
            this.character.Extension.SwitchDirection(1);
        }
        else
        {
            this.minDistanceCharacterIsInMyLeftOrRight = -1;
            this.character.Extension.SwitchDirection(-1);
        }
    }

    /// <summary>
    /// 刷新Debug显示
    /// </summary>
    private void RefreshDebugLog(int skillIndex)
    {
        // Copies this pass's list sizes and nearest attack targets into the DebugLog found in
        // Init. skillIndex is 0 or 1 for a queued attack and -1 when none was queued.
        debugLog.warningNum = myTargetList_warning.Count;
        debugLog.attack1Num = myTargetList_attack1.Count;
        debugLog.attack2Num = myTargetList_attack2.Count;

        debugLog.MinDistanceCharacter1 = minDistanceCharacter_attack1;
        debugLog.MinDistanceCharacter2 = minDistanceCharacter_attack2;

        debugLog.SkillIndex = skillIndex;
    }
}
