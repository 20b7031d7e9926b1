/*
 * Prepares a character each time it enters play and keeps it placed and layered on the
 * battlefield. Init resets team, stats, health, drop effects, collision layer and starting
 * movement, and runs InitOnlyOnce on the first call to cache child transforms, components and
 * scene limits. Each frame DoUpdate refreshes the attach-point positions and ticks attack
 * cooldowns; unless the state is BEAT_UP, it also rescales the skeleton and recomputes draw order
 * from the y position. Translate moves the character with slow-down and y-band limits, then
 * EdgeDetection pins it inside the scene bounds. OnDead raises the death event and, in Endless
 * mode, settles drops and rewards for opponents. Most cached fields are filled in InitOnlyOnce, so
 * Init must run before DoUpdate, Translate or the sorting methods are used.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;
using ZendaRa;

/// <summary>
/// Handles character specific features such as ground positioning, jumping etc...
/// </summary>
public class Character_Extension : MonoBehaviour///纯拓展，外部不耦合
{
    /// <summary>
    /// 人物自带的移动方法组，留着管理移动器的附属属性
    /// </summary>
    public Movement[] movements;
    /// <summary>
    /// These four are first set by GetComponent in InitOnlyOnce. FindEveryMovement overwrites them
    /// whenever a matching Movement exists on this object or its children.
    /// </summary>
    public BlastUpMovement BlastUpMovement;
    public StandUpMovement StandUpMovement;
    public Freezemovement Freezemovement;
    public DizzyMovement DizzyMovement;

    /// <summary>
    /// 以下movement成员的目的是用来增删buff，处理movement之间的附属携带
    /// </summary>
    public GroundMovement GroundMovement;
    /// <summary>
    /// Each of these is assigned by FindEveryMovement and stays null if no component of that type
    /// exists. Init can then hand a null CurrentMovement to Character for the matching state.
    /// </summary>
    public IdleMovement IdleMovement;
    public DamageMovement DamageMovement;
    public DeathMovement DeathMovement;
    public DodgeMovement DodgeMovement;
    public RollingMovement RollingMovement;
    public JumpMovement JumpMovement;
    /// <summary>
    /// Filled from the Movement list by FindEveryMovement; DoUpdate ticks cooldowns only when it is
    /// non-null.
    /// </summary>
    protected Attacks_Customized attacks;

    private BloodPanel bloodPanel;//血条，只用来显示，不用来传递数据
    /// <summary>
    /// Written only by SetBlood, which also pushes the value to bloodPanel.
    /// </summary>
    protected float blood;//血量

    public TeamType TeamType;//敌方或我方
    public SpriteRenderer Shadow;//阴影
    /// <summary>
    /// Child transforms found with FindDeepChild in InitOnlyOnce. RefreshPoint copies the first
    /// four into the public Vector3 properties each frame, and diamondPoint is the parent of the
    /// drop effects.
    /// </summary>
    private Transform aimPoint;//远程武器出口
    private Transform frontPoint;//胸口
    private Transform backPoint;//后背
    private Transform attackBasePoint;//可能会有用的特殊点
    private Transform diamondPoint;
    /// <summary>
    /// Init hides its first child, if it has one, each time the character enters play.
    /// </summary>
    public Transform CrazyPoint;
    /// <summary>
    /// 宝石的特效
    /// </summary>
    public GameObject DiamondAnim;
    /// <summary>
    /// 金币的特效
    /// </summary>
    public GameObject GoldAnim;
    /// <summary>
    /// 血包的特效
    /// </summary>
    public GameObject BloodPackAnim;
    /// <summary>
    /// Canvas images whose sprites Init swaps according to team.
    /// </summary>
    private Transform bloodBar;
    private Transform bloodUp;

    /// <summary>
    /// Shadow child; Init reads its SpriteRenderer into Shadow and disables it for Sky characters.
    /// </summary>
    private Transform shadowTransform;

    /// <summary>
    /// Set to true only at the end of Init, so the first call runs InitOnlyOnce and later calls
    /// take the reuse branch.
    /// </summary>
    private bool hasInitOnce = false;

    /// <summary>
    /// YDistance_Total is the height of the ground or sky band, and YDistance_Mine is the distance
    /// above its bottom. scaleDelta is the fraction of scale lost across the full band. ChangeScale
    /// combines the three into currentScale.
    /// </summary>
    private float YDistance_Total;
    private float YDistance_Mine;
    private float scaleDelta;
    private float currentScale;
    private float localScale; //debug

    /// <summary>
    /// Hit counts and fixed four-slot buffers for RaycastNonAlloc in ApplyMySideCollisions. At most
    /// four hits per side are recorded, and the buffers are reused on every call.
    /// </summary>
    private int leftHitCount;
    private int rightHitCount;

    private RaycastHit2D[] leftRaycastHit2D = new RaycastHit2D[4];
    private RaycastHit2D[] rightRaycastHit2D = new RaycastHit2D[4];

    /// <summary>
    /// World y recorded by StartBlastUp when the character leaves the ground.
    /// </summary>
    public float BlastUp_baseY;

    /// <summary>
    /// Scene bounds used by EdgeDetection. InitOnlyOnce takes them from PointConfig entry 0 in
    /// Battle mode and from entry 1 otherwise.
    /// </summary>
    private float edge_leftX;
    private float edge_rightX;
    private float edge_topY;

    /// <summary>
    /// Optional component. When present, Init initialises it and EdgeDetection calls Trigger on it
    /// for each side wall that is hit.
    /// </summary>
    private DeadWallTrigger deadWalltrigger;

    /// <summary>
    /// 冰冻特效
    /// </summary>
    public SpriteRenderer FrezzeSprite;
    /// <summary>
    /// 眩晕效果
    /// </summary>
    public ParticleSystemRenderer DizzyParticle;
    //=====================================================================================

    private DeadLine deadLine;

    #region MyRegion
    /// <summary>
    /// Band limits and sorting-order ranges copied from CharacterLoader once in InitOnlyOnce.
    /// ChangeSortingOrder interpolates between them.
    /// </summary>
    private float groundYMax;
    private float groundYMin;

    private float skyYMax;
    private float skyYMin;

    private int GroundSortingOrderMax;
    private int GroundSortingOrderMin;
    private int SkySortingOrderMax;
    private int SkySortingOrderMin;

    /// <summary>
    /// Kept as a float through the interpolation and truncated only when applied. Types that match
    /// neither sorting branch leave the previous value in place.
    /// </summary>
    private float calculatedOrder;

    #endregion

    /// <summary>
    /// 引擎中的Character
    /// </summary>
    /// <value>The character.</value>
    public Character Character { get; set; }

    /// <summary>
    /// 角色面向，1为左，-1为右，仅仅包含方向，非大小
    /// </summary>
    /// <value>The direction of the facing.</value>
    public int FacingDirection { get; set; }

    /// <summary>
    /// Plain accessor for the attacks field that FindEveryMovement fills.
    /// </summary>
    public Attacks_Customized Attacks
    {
        get
        {
            return attacks;
        }

        set
        {
            attacks = value;
        }
    }

    /// <summary>
    /// 角色血量，只允许通过SetBlood指令来更新。
    /// </summary>
    /// <value>The blood.</value>
    public float Blood { get { return blood; } }

    /// <summary>
    /// 设置血量（调用了该方法的不一定会触发死亡，要小心检查）（同时触发UI更新）
    /// </summary>
    /// <param name="blood">Blood.</param>
    public void SetBlood(float blood, bool showUI)
    {
        // The panel receives the new value, checked against the current MaxBlood, before the field
        // changes. With showUI false, Init can refill health without showing the bar. No clamping
        // to the 0..MaxBlood range happens here.
        if (bloodPanel != null)
        {
            bloodPanel.ChangeBlood(blood, MaxBlood, showUI, 0f);
        }

        this.blood = blood;
    }

    /// <summary>
    /// 角色血量上限
    /// </summary>
    /// <value>The max blood.</value>
    public float MaxBlood { get; set; }

    /// <summary>
    /// 攻击力
    /// </summary>
    /// <value>The attack value.</value>
    public float AttackValue { get; set; }

    /// <summary>
    /// 防御力
    /// </summary>
    /// <value>The defence value.</value>
    public float DefenceValue { get; set; }

    /// <summary>
    /// 人物初始数据
    /// </summary>
    /// <value>The character data.</value>
    public CharacterData CharacterData { get; set; }

    /// <summary>
    /// 怪物是否死亡
    /// </summary>
    /// <value><c>true</c> if this instance is dead; otherwise, <c>false</c>.</value>
    public virtual bool IsDead { get; set; }

    /// <summary>
    /// 怪物自带的BUFF列表
    /// </summary>
    /// <value>The buff list.</value>
    public virtual List<Buff> BuffList { get; set; }

    /// <summary>
    /// 是否是基地（中立）
    /// </summary>
    /// <value><c>true</c> if this instance is base; otherwise, <c>false</c>.</value>
    public virtual bool IsBase { get; set; }

    /// <summary>
    /// 击杀该单位获得的能量
    /// 等价于CharacterData.npcData.mpProvide
    /// </summary>
    /// <value>The mp provide.</value>
    public virtual int MpProvide { get; set; }

    /// <summary>
    /// 出生点
    /// </summary>
    /// <value>The born position.</value>
    public virtual Vector3 BornPosition { get; set; }

    /// <summary>
    /// 是主角
    /// </summary>
    /// <value><c>true</c> if this instance is leader player; otherwise, <c>false</c>.</value>
    public virtual bool IsLeaderPlayer { get; set; }

    /// <summary>
    /// NPC数据
    /// </summary>
    /// <value>The NPC data.</value>
    public virtual NPCData NPCData { get; set; }

    /// <summary>
    /// 周期性发射弹道时从aimPoint发射
    /// </summary>
    /// <value>The transform aim.</value>
    public virtual Vector3 AimPoint { get; set; }

    /// <summary>
    /// 绑定buff时需要从胸口发射
    /// </summary>
    /// <value>The transform aim.</value>
    public virtual Vector3 FrontPoint { get; set; }

    /// <summary>
    /// 绑定buff时需要从背后发射
    /// </summary>
    /// <value>The transform aim.</value>
    public virtual Vector3 BackPoint { get; set; }

    /// <summary>
    /// 绑定buff时需要从基点发射
    /// </summary>
    /// <value>The transform aim.</value>
    public virtual Vector3 AttackBasePoint { get; set; }

    /// <summary>
    /// The skeleton animation.
    /// 骨架动画（方向的相反值，判定用，层级分明）
    /// </summary>
    /// <value>The skeleton animation.</value>
    public virtual Spine.Unity.SkeletonAnimation[] SkeletonAnimation { get; set; }
    public virtual string AIID { get; set; }
    public virtual bool IgnoreBase { get; set; }

    /// <summary>
    /// 当前速度向量
    /// </summary>
    /// <value>The current velocity.</value>
    public virtual Vector2 CurrentVelocity { get; set; }

    /// <summary>
    /// 模型
    /// </summary>
    /// <value>The skeleton.</value>
    public virtual Transform Skeleton { get; set; }

    public virtual Collider2D Collider2D { get; set; }

    /// <summary>
    /// 玩家承受伤害的区域
    /// </summary>
    /// <value>The character hurt box.</value>
    public virtual CharacterHurtBox CharacterHurtBox { get; set; }

    /// <summary>
    /// 掉落包id
    /// </summary>
    /// <value>The drop pack identifier.</value>
    public virtual string DropPackId { get; set; }

    /// <summary>
    /// 掉落包掉落概率
    /// </summary>
    /// <value>The drop pack chance.</value>
    public virtual float DropPackChance { get; set; }

    /// <summary>
    /// 马甲
    /// </summary>
    /// <value>The skeleton mes render.</value>
    public virtual MeshRenderer[] SkeletonMesRender { get; set; }

    /// <summary>
    /// 血条绘制的画板
    /// </summary>
    /// <value>The canvas.</value>
    public virtual Canvas Canvas { get; set; }

    /// <summary>
    /// 碰撞盒控制器
    /// </summary>
    /// <value>The collider controller.</value>
    public virtual ColliderController ColliderController { get; set; }

    /// <summary>
    /// 获取3D地面上的宽排序序数
    /// </summary>
    /// <value>The sorting order.</value>
    public virtual int SortingOrder { get; set; }

    /// <summary>
    /// 腰部转身器
    /// </summary>
    /// <value>The waist rotator.</value>
    public WaistRotator WaistRotator { get; set; }

    /// <summary>
    /// 实例Id
    /// </summary>
    /// <value>The instance identifier.</value>
    public int InstanceId { get; set; }

    /// <summary>
    /// 简单AI
    /// </summary>
    /// <value>The AI.</value>
    public AI AI { get; set; }

    /// <summary>
    /// 输入模块
    /// </summary>
    /// <value>The input.</value>
    public BaseInput Input { get; set; }

    /// <summary>
    /// 上一帧的状态（换壳的时候用）
    /// </summary>
    /// <value>The last state.</value>
    public CharacterState LastState { get; set; }

    public DropItem DropItem { get; set; }
    public float SlowDownRate { get; set; }

    /// <summary>
    /// 标志该体刚刚站立
    /// </summary>
    /// <value>The just born.</value>
    public bool JustBorn { get; set; }

    /// <summary>
    /// 只进行一次的初始化项
    /// </summary>
    private void InitOnlyOnce()
    {
        // Character and the other GetComponent results must sit on this same GameObject, because
        // most later steps dereference them without null checks.
        Character = GetComponent<Character>();
        // Replaced at the end of this method by FindEveryMovement, which searches children too.
        movements = Character.movements;
        // This overwrites the CharacterData that Init stored just before the call. On the first
        // call, the type checks below therefore read the Character component's data.
        CharacterData = Character.CharacterData;
        AI = GetComponent<AI>();
        Input = GetComponent<BaseInput>();
        BlastUpMovement = GetComponent<BlastUpMovement>();
        StandUpMovement = GetComponent<StandUpMovement>();
        DizzyMovement = GetComponent<DizzyMovement>();
        Freezemovement = GetComponent<Freezemovement>();
        // The Canvas, Skeleton, FreezePoint, DizzyPoint and Collider child paths must exist, or
        // Find returns null and the following calls throw.
        Canvas = transform.Find("Canvas").GetComponent<Canvas>();
        Skeleton = transform.Find("Skeleton");
        SkeletonAnimation = Skeleton.GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();
        SkeletonMesRender = Skeleton.GetComponentsInChildren<MeshRenderer>();
        // Puts every skeleton renderer on the Character sorting layer. ChangeSortingOrder then
        // orders them only within that layer.
        for (int i = 0; i < SkeletonMesRender.Length; i++)
        {
            SkeletonMesRender[i].sortingLayerName = "Character";
        }
        
        FrezzeSprite = transform.Find("Points/FreezePoint/Sprite").GetComponent<SpriteRenderer>();
        DizzyParticle = transform.Find("Points/DizzyPoint/xuanyun").GetComponent<ParticleSystemRenderer>();
        // Freeze and dizzy visuals start hidden and are toggled later by their effects.
        FrezzeSprite.gameObject.SetActive(false);
        DizzyParticle.gameObject.SetActive(false);

        Collider2D = transform.Find("Collider").GetComponent<Collider2D>();
        // The body collider is forced to be a solid collider, not a trigger.
        Collider2D.isTrigger = false;

        // FindDeepChild can reach nested points, unlike Find, which only follows the exact path
        // given.
        aimPoint = transform.FindDeepChild("AimPoint");
        frontPoint = transform.FindDeepChild("FrontPoint");
        backPoint = transform.FindDeepChild("BackPoint");
        attackBasePoint = transform.FindDeepChild("AttackBasePoint");
        diamondPoint = transform.FindDeepChild("DiamondPoint");
        CrazyPoint = transform.FindDeepChild("CrazyPoint");

        // The hurt box and ColliderController are expected on the same Collider child as
        // Collider2D.
        CharacterHurtBox = transform.Find("Collider").GetComponent<CharacterHurtBox>();

        deadWalltrigger = GetComponent<DeadWallTrigger>();

        WaistRotator = GetComponentInChildren<WaistRotator>();

        bloodPanel = GetComponent<BloodPanel>();

        bloodBar = transform.Find("Canvas/blooddown");

        bloodUp = transform.Find("Canvas/blooddown/bloodup");

        // WaistRotator is optional and initialised only when present in the children.
        if (WaistRotator != null)
        {
            WaistRotator.Init(Character);
        }

        ColliderController = transform.Find("Collider").GetComponent<ColliderController>();
        ColliderController.Init(Character);

        // A fresh list is created only once; later Init calls clear buffs through BuffSystem
        // instead.
        BuffList = new List<Buff>();

        shadowTransform = transform.FindDeepChild("Shadow");

        // DeadLine is added only if the mode is Endless at this first Init, so the object has no
        // DeadLine when first spawned in another mode.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            deadLine = gameObject.AddComponent<DeadLine>();
        }

        // The scale band is chosen once from the type seen now. Ground-like types use the ground
        // band and config entry "106", and Sky uses the sky band and entry "107".
        if (CharacterData.selfType == CharacterType.Ground ||
            CharacterData.selfType == CharacterType.Building ||
            CharacterData.selfType == CharacterType.Debris ||
            CharacterData.selfType == CharacterType.Base)
        {
            YDistance_Total = CharacterLoader.Instance.GROUND_Y_MAX - CharacterLoader.Instance.GROUND_Y_MIN;
            scaleDelta = 1 - StrategyGameData.Instance.globalDataConfig.globalDataDictionary["106"].value;
        }

        if (CharacterData.selfType == CharacterType.Sky)
        {
            YDistance_Total = CharacterLoader.Instance.SKY_Y_MAX - CharacterLoader.Instance.SKY_Y_MIN;
            scaleDelta = 1 - StrategyGameData.Instance.globalDataConfig.globalDataDictionary["107"].value;
        }

        // Battle mode reads scene bounds from PointConfig entry 0; every other mode reads entry 1.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Battle)
        {
            edge_leftX = FightSceneManager.Instance.PointConfig[0].MoveRange_X_Min;
            edge_rightX = FightSceneManager.Instance.PointConfig[0].MoveRange_X_Max;
            edge_topY = FightSceneManager.Instance.PointConfig[0].FlyRange_Y_Max;
        }
        else
        {
            edge_leftX = FightSceneManager.Instance.PointConfig[1].MoveRange_X_Min;
            edge_rightX = FightSceneManager.Instance.PointConfig[1].MoveRange_X_Max;
            edge_topY = FightSceneManager.Instance.PointConfig[1].FlyRange_Y_Max;
        }

        // Cached so ChangeSortingOrder need not query the loader each frame.
        groundYMax = CharacterLoader.Instance.GROUND_Y_MAX;
        groundYMin = CharacterLoader.Instance.GROUND_Y_MIN;

        skyYMax = CharacterLoader.Instance.SKY_Y_MAX;
        skyYMin = CharacterLoader.Instance.SKY_Y_MIN;

        GroundSortingOrderMax = CharacterLoader.Instance.GroundSortingOrderMax;
        GroundSortingOrderMin = CharacterLoader.Instance.GroundSortingOrderMin;

        SkySortingOrderMax = CharacterLoader.Instance.SkySortingOrderMax;
        SkySortingOrderMin = CharacterLoader.Instance.SkySortingOrderMin;

        // Runs last so its Movement lookups override the single GetComponent results above.
        FindEveryMovement();
    }

    /// <summary>
    /// 初始化角色（每次出场时调用）
    /// </summary>
    public void Init(TeamType teamType, CharacterData characterData, CharacterState state, NPCData npcData)
    {
        // Team and data are stored before anything else, because the later branches read TeamType
        // and the passed data.
        TeamType = teamType;

        CharacterData = characterData;

        NPCData = npcData;

        JustBorn = true;

        IsDead = false;

        // JustBorn stays true for 0.1 s. Invoke calls JustBornEnd by its name string, so that
        // method must keep its name.
        Invoke("JustBornEnd", 0.1f);

        // The first call caches components. Later calls reuse the object, so they unpause the
        // animation bridge and stop its recycle coroutine instead.
        if (!hasInitOnce)
        {
            InitOnlyOnce();
        }

        else
        {
            Character.AnimationBridge.UnPause();

            Character.AnimationBridge.StopRecycleCoroutine();
        }

        // Every spawn starts on the ground, whatever its previous state.
        Character.Grounded = true;

        // Skipped when there is no Canvas/blooddown. When bloodBar exists, bloodUp is expected to
        // exist as well.
        if (bloodBar != null)
        {
            bloodBar.gameObject.SetActive(true);

            // Opponents use bloodSprites 0 and 1, and all other teams use 2 and 3.
            if (TeamType == TeamType.Opponent)
            {
                bloodBar.GetComponent<UnityEngine.UI.Image>().sprite = WarriorGameData.Instance.UISpriteArray.bloodSprites[0];
                bloodUp.GetComponent<UnityEngine.UI.Image>().sprite = WarriorGameData.Instance.UISpriteArray.bloodSprites[1];
            }

            else
            {
                bloodBar.GetComponent<UnityEngine.UI.Image>().sprite = WarriorGameData.Instance.UISpriteArray.bloodSprites[2];
                bloodUp.GetComponent<UnityEngine.UI.Image>().sprite = WarriorGameData.Instance.UISpriteArray.bloodSprites[3];
            }
        }

        // Clears floating text left over from a previous life; Canvas/BloodText with a HUDText
        // must exist.
        transform.Find("Canvas/BloodText").GetComponent<HUDText>().DestroyAll();

        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            if (npcData != null)
            {
                // The drop for this spawn is rolled here, and OnDead uses the stored DropItem
                // later.
                DropItem = DropPackManager.Instance.GetDropPack(Character);

                if (DropItem != null)
                {
                    // Each effect prefab is loaded and instantiated under diamondPoint only the
                    // first time it is needed, then reused by toggling it active. Nothing is shown
                    // if diamondPoint is missing.
                    if (DropItem.cashType == GameCashType.GEM && diamondPoint != null)
                    {
                        if (DiamondAnim == null)
                        {
                            GameObject prefab = Resources.Load("Particle/Prefab/zuanshi") as GameObject;

                            DiamondAnim = Instantiate(prefab, diamondPoint);

                            DiamondAnim.transform.localPosition = Vector3.zero;
                        }

                        DiamondAnim.SetActive(true);
                    }

                    if (DropItem.cashType == GameCashType.GOLD && diamondPoint != null)
                    {
                        if (GoldAnim == null)
                        {
                            GameObject prefab = Resources.Load("Particle/Prefab/Gold") as GameObject;

                            GoldAnim = Instantiate(prefab, diamondPoint);

                            GoldAnim.transform.localPosition = Vector3.zero;
                        }

                        GoldAnim.SetActive(true);
                    }

                    if (DropItem.cashType == GameCashType.BLOOD_PACK && diamondPoint != null)
                    {
                        if (BloodPackAnim == null)
                        {
                            GameObject prefab = Resources.Load("need/Prefab/xin") as GameObject;

                            BloodPackAnim = Instantiate(prefab, diamondPoint);

                            BloodPackAnim.transform.localPosition = Vector3.zero;
                        }

                        BloodPackAnim.SetActive(true);
                    }
                }

                else
                {
                    // No drop this time, so every effect created in an earlier life is hidden.
                    if (DiamondAnim != null)
                    {
                        DiamondAnim.SetActive(false);
                    }

                    if (GoldAnim != null)
                    {
                        GoldAnim.SetActive(false);
                    }

                    if (BloodPackAnim != null)
                    {
                        BloodPackAnim.SetActive(false);
                    }
                }
            }

            if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
            {
                // Only player units get an enabled DeadLine tied to this character; other teams
                // have it disabled.
                if (TeamType == TeamType.Player)
                {
                    deadLine.enabled = true;

                    deadLine.Init(Character);
                }

                else
                {
                    deadLine.enabled = false;
                }
            }
        }

        // The hurt box is re-bound to the character on every spawn.
        CharacterHurtBox.Init(Character);

        if (deadWalltrigger != null)
        {
            deadWalltrigger.Init(Character);
        }

        // Restores any colliders hidden during a previous life.
        ColliderController.ShowAllColliders();

        // Zero slow-down means Translate applies the full x movement.
        SlowDownRate = 0.0f;

        if (CrazyPoint.childCount > 0)
        {
            CrazyPoint.GetChild(0).gameObject.SetActive(false);
        }

        // Sky characters hide their shadow. All others show it, and ChangeSortingOrder keeps it at
        // the body's order.
        if (shadowTransform != null)
        {
            Shadow = shadowTransform.GetComponent<SpriteRenderer>();

            if (CharacterData.selfType == CharacterType.Sky)
            {
                Shadow.enabled = false;
            }

            else
            {
                Shadow.enabled = true;
            }
        }

        //体改为基地，才是基地
        if (characterData.selfType == CharacterType.Base)
        {
            // Base characters register themselves with FightSceneManager. FaceOpponentBase needs
            // these registrations to find its target.
            if (teamType == TeamType.Player)
            {
                FightSceneManager.Instance.PlayerBase = Character;

                Collider2D.gameObject.layer = LayerMask.NameToLayer("PlayerBase");
            }

            else
            {
                FightSceneManager.Instance.EnemyBase = Character;

                Collider2D.gameObject.layer = LayerMask.NameToLayer("EnemyBase");
            }
        }

        else if (teamType == TeamType.Opponent)
        {
            // Non-base opponents get the Enemy layer and are turned to direction -1. An opponent
            // base keeps its current facing.
            Collider2D.gameObject.layer = LayerMask.NameToLayer("Enemy");

            SwitchDirection(-1);
        }

        else
        {
            Collider2D.gameObject.layer = LayerMask.NameToLayer("Player");
        }

        // Player units use the leveled stats; the leader uses raw data values and registers itself
        // as MainPlayer.
        if (teamType == TeamType.Player)
        {
            if (!IsLeaderPlayer)
            {
                CalculateProperties(characterData);
            }

            else
            {
                AttackValue = characterData.attack;
                DefenceValue = characterData.defence;
                MaxBlood = characterData.hp;

                FightSceneManager.Instance.MainPlayer = Character;
            }
        }

        else
        {
            // An opponent without npcData keeps the stat values from its previous Init, or zero on
            // the first.
            if (npcData != null)
            {
                CalculateProperties(npcData);
            }
            // In Battle mode, an opponent flagged IsBase replaces MaxBlood with the current
            // stage's statueHp.
            if (IsBase)
            {
                //这里替换成基地血量（炸掉基地等于赢）
                if (StrategyGameData.Instance.currentGameMode == GameMode.Battle)
                {
                    MaxBlood = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[StrategyGameData.Instance.currentStageId].statueHp;
                }
            }
        }

        // Health is refilled to the freshly computed MaxBlood without showing the UI. The panel is
        // then initialised with the same values.
        SetBlood(MaxBlood, false);

        if (bloodPanel != null)
        {
            bloodPanel.Init(Character, blood, MaxBlood);
        }

        // Drops every buff carried over from the previous life before movement starts.
        BuffSystem.GetInstance().ForceRemoveAllBuff(Character);

        // Only GROUND, DEAD and DAMAGE map to their own movement; every other state starts in
        // IdleMovement.
        switch (state)
        {
            case CharacterState.GROUND:
                Character.CurrentMovement = GroundMovement;
                break;

            case CharacterState.DEAD:
                Character.CurrentMovement = DeathMovement;
                break;

            case CharacterState.DAMAGE:
                Character.CurrentMovement = DamageMovement;
                break;

            default:
                Character.CurrentMovement = IdleMovement;
                break;
        }

        // Applied at once so the first rendered frame already has the right scale and order,
        // without waiting for DoUpdate.
        ChangeScale();
        ChangeSortingOrder();

        hasInitOnce = true;
    }

    /// <summary>
    /// 寻找Character下挂载的所有附属移动器（Movement）
    /// </summary>
    private void FindEveryMovement()
    {
        // GetComponentsInChildren includes this object. When two components share a type, the
        // later one in the array wins. The checks are separate ifs, so a component that derives
        // from several listed types fills each matching field.
        movements = GetComponentsInChildren<Movement>();

        for (int i = 0; i < movements.Length; i++)
        {
            if (movements[i] is Attacks_Customized)
            { attacks = (Attacks_Customized)movements[i]; }

            if (movements[i] is DeathMovement)
            { DeathMovement = (DeathMovement)movements[i]; }

            if (movements[i] is GroundMovement)
            { GroundMovement = (GroundMovement)movements[i]; }

            if (movements[i] is DamageMovement)
            { DamageMovement = (DamageMovement)movements[i]; }

            if (movements[i] is IdleMovement)
            { IdleMovement = (IdleMovement)movements[i]; }

            //只有怪物类型的才挂载有阻挡击飞移动器（BlastUpMovement）
            if (movements[i] is BlastUpMovement)
            { BlastUpMovement = (BlastUpMovement)movements[i]; }

            if (movements[i] is StandUpMovement)
            { StandUpMovement = (StandUpMovement)movements[i]; }

            if (movements[i] is DodgeMovement)
            { DodgeMovement = (DodgeMovement)movements[i]; }

            if (movements[i] is RollingMovement)
            { RollingMovement = (RollingMovement)movements[i]; }

            //只有主角才挂载主动跳跃移动器（JumpMovement）
            if (movements[i] is JumpMovement)
            { JumpMovement = (JumpMovement)movements[i]; }
        }
    }

    /// <summary>
    /// Writes the NPC stats, AI id and drop settings over the given data and returns it. A null
    /// npcData returns the data untouched.
    /// </summary>
    private CharacterData NPCData2CharacterData(CharacterData characterData, NPCData npcData)
    {
        if (npcData == null)
        {
            return characterData;
        }

        //数据由NPC给
        characterData.attack = npcData.attack;
        characterData.defence = npcData.defence;
        characterData.hp = npcData.hp;
        characterData.AIBehaviorId = npcData.aiId;

        DropPackId = npcData.dropPackageId;
        DropPackChance = npcData.dropChance;

        return characterData;
    }

    /// <summary>
    /// 计算玩家角色属性
    /// </summary>
    /// <param name="characterData"></param>
    private void CalculateProperties(CharacterData characterData)
    {
        // Level 0 uses the base stats, and level n reads growList[n - 1]; for example, level 3
        // reads growList[2]. A level above the list length throws.
        if (characterData.Level == 0)
        {
            AttackValue = characterData.attack;
            DefenceValue = characterData.defence;
            MaxBlood = characterData.hp;
        }

        else
        {
            AttackValue = characterData.growList[characterData.Level - 1].attack;
            DefenceValue = characterData.growList[characterData.Level - 1].defence;
            MaxBlood = characterData.growList[characterData.Level - 1].hp;
        }

        // The AI behaviour id is copied for both the base and the leveled cases.
        AIID = characterData.AIBehaviorId;
    }

    /// <summary>
    /// 计算NPC属性
    /// </summary>
    /// <param name="npcData"></param>
    private void CalculateProperties(NPCData npcData)
    {
        // NPC stats are taken as-is with no level lookup, and the drop pack settings come from the
        // same record.
        AttackValue = npcData.attack;
        DefenceValue = npcData.defence;
        MaxBlood = npcData.hp;
        AIID = npcData.aiId;

        DropPackId = npcData.dropPackageId;
        DropPackChance = npcData.dropChance;
    }

    /// <summary>
    /// 刷新点位、攻击冷却、缩放与绘制顺序
    /// </summary>
    public void DoUpdate()
    {
        // Attach points refresh every frame, before the cooldown tick.
        RefreshPoint();

        if (attacks != null)
        {
            attacks.RunCD();
        }

        // Scale and order stay frozen while the state is BEAT_UP and resume once it changes.
        if (Character.State != CharacterState.BEAT_UP)
        {
            ChangeScale();
            ChangeSortingOrder();
        }
    }

    /// <summary>
    /// Moves by a per-call offset, with x scaled by (1 - SlowDownRate). For example, x = 2 with
    /// SlowDownRate 0.3 moves 1.4.
    /// </summary>
    public void Translate(float x, float y, bool applyYTransformsInWorldSpace = false)
    {
        //先写死sky，sky不处于地面y轴限制，角色只能处于sky的y轴移动范围中
        if (Character.State != CharacterState.BEAT_UP && !IsLeaderPlayer)
        {
            // Debris and Base types match no case, so their y movement is never limited.
            switch (CharacterData.selfType)
            {
                case CharacterType.Ground:
                case CharacterType.Building:
                    if (transform.position.y > CharacterLoader.Instance.GROUND_Y_MAX)
                    {
                        //如果向上走，则锁死
                        if (y > 0)
                        {
                            y = 0;
                        }
                    }

                    else if (transform.position.y < CharacterLoader.Instance.GROUND_Y_MIN)
                    {
                        //如果向下走，则锁死
                        if (y < 0)
                        {
                            y = 0;
                        }
                    }
                    break;

                case CharacterType.Sky:
                    if (transform.position.y > CharacterLoader.Instance.SKY_Y_MAX)
                    {
                        //如果向上走，则锁死
                        if (y > 0)
                        {
                            y = 0;
                        }
                    }

                    else if (transform.position.y < CharacterLoader.Instance.SKY_Y_MIN)
                    {
                        //如果向下走，则锁死
                        if (y < 0)
                        {
                            y = 0;
                        }
                    }
                    break;
            }
        }

        // With world-space y, vertical movement ignores the transform's rotation, while x still
        // moves along the local axis.
        if (applyYTransformsInWorldSpace)
        {
            transform.Translate(0, y, 0, Space.World);
            transform.Translate(x * (1.0f - SlowDownRate), 0, 0, Space.Self);
        }

        else
        {
            transform.Translate(x * (1.0f - SlowDownRate), y, 0, Space.Self);
        }

        // Stores the offset actually applied this call, after slow-down, not a per-second speed.
        CurrentVelocity = new Vector2(x * (1.0f - SlowDownRate), y);

        // Every move ends with the scene-bound clamp.
        EdgeDetection();
    }

    public bool ContainsBuff(BuffType buffType)
    {
        // A null or empty list means no buff. Otherwise the scan returns true at the first buff of
        // that type.
        if (BuffList == null || BuffList.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < BuffList.Count; i++)
        {
            if (BuffList[i].buffData.buffType == buffType)
            {
                return true;
            }
        }

        return false;
    }

    public void ApplyMyFeetCollisions()
    {

    }

    /// <summary>
    /// 对角色应用自身的左右侧碰撞
    /// </summary>
    public void ApplyMySideCollisions()
    {
        // Both rays start 0.5 above the pivot and reach 0.5 to each side. Hits beyond the fourth
        // are dropped by the fixed buffers.
        leftHitCount = Physics2D.RaycastNonAlloc(new Vector2(transform.position.x, transform.position.y + 0.5f), Vector2.left, leftRaycastHit2D, 0.5f);

        rightHitCount = Physics2D.RaycastNonAlloc(new Vector2(transform.position.x, transform.position.y + 0.5f), Vector2.right, rightRaycastHit2D, 0.5f);

        //需要运用HitX和射线的交互辅助函数来拿到角色
        for (int i = 0; i < leftHitCount; i++)
        {
            // Hits on this character's own collider are ignored; only other characters are
            // reported.
            if (leftRaycastHit2D[i].GetCharacter() != null && leftRaycastHit2D[i].GetCharacter() != Character)
            {
                Debugx.Log("发现左侧有人挡着");
            }
        }

        for (int i = 0; i < rightHitCount; i++)
        {
            if (rightRaycastHit2D[i].GetCharacter() != null && rightRaycastHit2D[i].GetCharacter() != Character)
            {
                Debugx.Log("发现右侧有人挡着");
            }
        }

        // The counts are cleared so values from this call do not carry over.
        leftHitCount = 0;
        rightHitCount = 0;
    }

    /// <summary>
    /// 转向
    /// </summary>
    /// <param name="direction"></param>
    public void SwitchDirection(int direction)
    {
        // Calling with the current direction does nothing. FacingDirection starts at 0, so the
        // first call with either value flips.
        if (FacingDirection != direction)
        {
            FacingDirection = direction;

            //反转Skeleton结构的(x,y)轴的绘制
            Skeleton.localScale = new Vector3(Skeleton.localScale.x * -1, Skeleton.localScale.y, 1);

            // The x scale is negated, keeping its size, before Character is told about the turn.
            Character.OnSwitchDirection();
        }
    }

    /// <summary>
    /// 面向对方基地（双方都有）
    /// </summary>
    public void FaceOpponentBase()
    {
        // Opponents face the player base and everyone else faces the enemy base. A character to
        // the right of its target gets -1; otherwise, including an equal x, it gets 1.
        if (TeamType == TeamType.Opponent)
        {
            if (transform.position.x > FightSceneManager.Instance.PlayerBase.transform.position.x)
            {
                SwitchDirection(-1);
            }

            else
            {
                SwitchDirection(1);
            }
        }

        else
        {
            if (transform.position.x > FightSceneManager.Instance.EnemyBase.transform.position.x)
            {
                SwitchDirection(-1);
            }

            else
            {
                SwitchDirection(1);
            }
        }
    }

    /// <summary>
    /// 获取特殊交互点刷新点位信息
    /// </summary>
    private void RefreshPoint()
    {
        // aimPoint, frontPoint and backPoint must exist. attackBasePoint is optional and keeps its
        // last value when missing.
        AimPoint = aimPoint.position;
        FrontPoint = frontPoint.position;
        BackPoint = backPoint.position;
        if (attackBasePoint != null)
        {
            AttackBasePoint = attackBasePoint.position;
        }
    }

    /// <summary>
    /// 跟随y轴的大小变动
    /// </summary>
    private void ChangeScale()
    {
        // Bases and the leader keep their prefab scale.
        if (IsBase || IsLeaderPlayer)
            return;

        //地上的单位
        if (CharacterData.selfType == CharacterType.Ground ||
            CharacterData.selfType == CharacterType.Building ||
            CharacterData.selfType == CharacterType.Base)
        {
            // Debris is not listed here, so it keeps the YDistance_Mine from its last update,
            // which is zero at first, giving scale 1.
            YDistance_Mine = transform.position.y - CharacterLoader.Instance.GROUND_Y_MIN;
        }

        //空中的单位
        if (CharacterData.selfType == CharacterType.Sky)
        {
            YDistance_Mine = transform.position.y - CharacterLoader.Instance.SKY_Y_MIN;
        }

        // Example: with the ground band from -3 to 1 (total 4), scaleDelta 0.2 and y = -1,
        // YDistance_Mine is 2 and currentScale = 1 - 2 * 0.2 / 4 = 0.9. Units higher on the screen
        // draw smaller.
        currentScale = 1 - YDistance_Mine * scaleDelta / YDistance_Total;

        // The scale is rebuilt from FacingDirection, so -1 gives a negative x scale. With
        // FacingDirection still 0, neither branch runs and the scale is left as it was.
        if (FacingDirection == -1 && !IsBase)//面向左侧
        {
            Skeleton.localScale = new Vector3(-currentScale, currentScale, currentScale);
        }

        if (FacingDirection == 1 && !IsBase)//面向右侧
        {
            Skeleton.localScale = new Vector3(currentScale, currentScale, currentScale);
        }

        localScale = Skeleton.localScale.y;
    }

    /// <summary>
    /// 调整图层绘制顺序，以保证y轴靠前的人物会被靠后的人物遮挡
    /// </summary>
    public void ChangeSortingOrder()
    {
        // Bases and the leader keep their prefab sorting orders.
        if (IsBase || IsLeaderPlayer)
            return;

        //地面的
        if (CharacterData.selfType == CharacterType.Ground ||
            CharacterData.selfType == CharacterType.Building)
        {
            // Lower y gives a higher order, so units nearer the bottom draw in front. Example:
            // with groundYMax 1, groundYMin -3, orders 100 to 500 and y = -1, the ratio is -2 / -4
            // = 0.5, giving 100 + 0.5 * 400 = 300.
            calculatedOrder = GroundSortingOrderMin + (transform.position.y - groundYMax) / (groundYMin - groundYMax) * (GroundSortingOrderMax - GroundSortingOrderMin);

            // Renderer 0 is the body at the order; 1 goes one above it, 2 two below and 3 one
            // below. Renderers past index 3 are not touched.
            for (int i = 0; i < SkeletonMesRender.Length; i++)
            {
                if (i == 0)
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder;
                }

                //特效放置在i=1上
                if (i == 1)
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder + 1;
                }

                //FixEffext放置在i=2,3上
                if (i == 2)
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder - 2;
                }

                if (i == 3)
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder - 1;
                }
            }

            // The health canvas sits one above the body. The shadow shares the body's order.
            Canvas.sortingOrder = (int)calculatedOrder + 1;
            if (Shadow != null)
            {
                Shadow.sortingOrder = (int)calculatedOrder;
            }
        }

        //天上的
        if (CharacterData.selfType == CharacterType.Sky)
        {
            // Same direction as the ground formula but on the sky band. Here skyYMax maps to
            // SkySortingOrderMin and skyYMin to SkySortingOrderMax.
            calculatedOrder = SkySortingOrderMin + (skyYMax - transform.position.y) / (skyYMax - skyYMin) * (SkySortingOrderMax - SkySortingOrderMin);

            for (int i = 0; i < SkeletonMesRender.Length; i++)
            {
                // Sky renderers 0 and 1 take the order and the order plus one; all others go one
                // below.
                if (i < 2)
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder + i;
                }

                else
                {
                    SkeletonMesRender[i].sortingOrder = (int)calculatedOrder - 1;
                }
            }

            Canvas.sortingOrder = (int)calculatedOrder + 1;
        }

        // Published for other code. Debris and Base types repeat the last computed value, or zero.
        SortingOrder = (int)calculatedOrder;
    }

    public void StartBlastUp()
    {
        // Marks the character airborne and records its take-off height.
        Character.Grounded = false;

        BlastUp_baseY = transform.position.y;
    }

    /// <summary>
    /// 被击飞之后，结算
    /// </summary>
    public void FinishBlastUp()
    {
        // Ending a blast-up only sets the state to IDLE_FIGHT.
        Character.State = CharacterState.IDLE_FIGHT;
    }

    public void EdgeDetection()
    {
        // x is clamped to the left and right bounds and y to the top bound. Each clamp also sets z
        // to 0. Side hits notify the optional DeadWallTrigger with the wall's direction.
        if (transform.position.x < edge_leftX)
        {
            transform.position = new Vector3(edge_leftX, transform.position.y, 0);
            if (deadWalltrigger != null)
            {
                deadWalltrigger.Trigger(Direction.Left);
            }
        }

        if (transform.position.x > edge_rightX)
        {
            transform.position = new Vector3(edge_rightX, transform.position.y, 0);
            if (deadWalltrigger != null)
            {
                deadWalltrigger.Trigger(Direction.Right);
            }
        }

        if (transform.position.y > edge_topY)
        {
            transform.position = new Vector3(transform.position.x, edge_topY, 0);
        }
    }

    public void OnDead()
    {
        // Flagged dead before the event is posted, so listeners see IsDead as true.
        IsDead = true;

        XJEventManager.Instance.PostNotification("CHARACTER_DEAD", Character,
            new DeathEventArgs(Character, Character.TeamType));

        // Only Endless opponents give rewards. The drop rolled in Init falls at the death
        // position, and NPC experience is added to the run total.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            if (TeamType == TeamType.Opponent)
            {
                //掉落部分
                if (NPCData != null)
                {
                    if (DropItem != null)
                    {
                        DropPackManager.Instance.Drop(Character, DropItem, transform.position);
                    }

                    FightSceneManager.Instance.EndlessTotalExp += NPCData.expProvide;
                }

                // Bases and the leader are excluded from the FightSceneManager counter below.
                if (!IsBase && !IsLeaderPlayer)
                {
                    FightSceneManager.Instance.EndlessTotalFuck++;
                }
            }
        }

        // In Endless mode, active drop effects are hidden so they do not stay visible over the
        // dead body.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            if (GoldAnim != null && GoldAnim.activeSelf)
            {
                GoldAnim.SetActive(false);
            }

            if (DiamondAnim != null && DiamondAnim.activeSelf)
            {
                DiamondAnim.SetActive(false);
            }

            if (BloodPackAnim != null && BloodPackAnim.activeSelf)
            {
                BloodPackAnim.SetActive(false);
            }
        }
    }

    private void JustBornEnd()
    {
        // Runs 0.1 s after Init through Invoke. If Init runs twice within that time, the first
        // pending call clears the flag early.
        JustBorn = false;
    }
}
