/*
 * Runs one fight scene. In the test scene it waits for the framework to report a normal load, and
 * elsewhere it initialises at once. Init builds the background, loads the stage's characters,
 * spawns both bases and the main player at the spawn layout for the game mode, pushes the fight
 * view and starts opponent spawning. While enabled it listens for CHARACTER_DEAD, and the first
 * base or leader death posts GAME_WIN or GAME_FAIL, guarded by GameEnd. InitForTest reruns Init
 * after marking the existing characters dead.
 */
using System.Collections;
using ZendaRa;
using UnityEngine;
using System;
using ZendaRa.StrategyGameKit;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Game Manager
/// </summary>
public class FightSceneManager : MonoBehaviour
{

    private const float START_DELAY_TIME = 0f;
    private const float NEXT_WAVE_WAIT_TIME = 4.0f;
    /// <summary>
    /// Seconds that FightDelay waits before it finishes.
    /// </summary>
    private const float FIGHT_DELAY_TIME = 2.5f;
    /// <summary>
    /// Set in Awake and cleared to null in OnDestroy, so it refers to the manager of the fight
    /// scene that is currently loaded.
    /// </summary>
    public static FightSceneManager Instance;
    //显示所有Debug Log
    public bool ShowDebugLog = false;

    private Coroutine Timecontinue;
    /// <summary>
    /// Spawn layouts indexed by game mode in Init: element 0 for Mission and element 1 for Endless.
    /// Endless therefore needs at least two entries.
    /// </summary>
    public PointConfig[] PointConfig;

    /// <summary>
    /// Filled from StrategyGameData each time Init runs.
    /// </summary>
    private Dictionary<string, WeaponData> weaponDataDictionary;
    private StrategyGameProfile profile;

    [HideInInspector]
    public Character PlayerBase;
    [HideInInspector]
    public Character EnemyBase;
    [HideInInspector]
    public Character MainPlayer;
    [HideInInspector]
    public PlayerRage PlayerRage;

    private CameraMove cameraMove;



    /// <summary>
    /// 场景ID
    /// </summary>
    private string stageId;
    // Props

    /// <summary>
    /// 无尽模式总EXP
    /// </summary>
    /// <value>返回无尽模式下，此战斗获得的总经验</value>
    public float EndlessTotalExp
    {
        get;
        set;
    }

    /// <summary>
    /// 无尽模式总Fuck
    /// </summary>
    /// <value>返回无尽模式下，此战斗消灭的敌人数量</value>
    public int EndlessTotalFuck
    {
        get;
        set;
    }
    /// <summary>
    /// 击杀计数器
    /// </summary>
    private int killCount;

    /// <summary>
    /// 游戏是否结束
    /// </summary>
    /// <value><c>true</c> if game end; otherwise, <c>false</c>.</value>
    public bool GameEnd { get; set; }

    /// <summary>
    /// The instantiated background. It is destroyed and replaced on every Init, so repeated
    /// initialisation keeps only one.
    /// </summary>
    private GameObject currentBG;

    void Awake()
    {
        // The resource pool is cleared on every load of this scene, before Start builds the fight.
        Instance = this;
        ResourceManager.Instance.ClearPool();
    }

    void Start()
    {
        //测试用，如果当前场景为初始化场景，则进行初始化工作；
        if (SceneManager.GetActiveScene().name.Equals("FightScene_Test"))
        {
            // Init runs only after the framework created here reports LOAD_NORMAL through
            // LoadEventSuccess.
            ZendaRaFramework.Create("Prefab/Framework").loadEvent = LoadEventSuccess;

        }
        else
        {
            // A missing first-entry key marks a first-time player. The teaching stage component is
            // added, and Init later forces stage 1000.
            if (!PlayerPrefs.HasKey(KeyCenter.FIRST_ENTER_GAME))
            {
                gameObject.AddComponent<TeachingStage>();
            }
            Init();
        }
    }
    /// <summary>
    /// NETWORK_TIMEOUT is ignored, so the fight is not initialised in that case.
    /// </summary>
    void LoadEventSuccess(LoadEvenetType loadEventType)
    {
        switch (loadEventType)
        {
            case LoadEvenetType.LOAD_NORMAL:
                Init();
                break;
            case LoadEvenetType.NETWORK_TIMEOUT:
                break;
        }
    }
    void OnDestroy()
    {
        Instance = null;
    }
    void OnEnable()
    {
        // Added on enable and removed on disable, so deaths are handled only while this component
        // is active.
        Singleton<XJEventManager>.Instance.AddListener("CHARACTER_DEAD", OnCharacterDead);
        // Audio errors are logged and swallowed so that they do not abort OnEnable.
        try
        {
            AudioManager.Instance.PlayMusic("fightbg");
        }
        catch (Exception e)
        {
            Debugx.Log(e.Message);
        }
    }
    void OnDisable()
    {
        // Caught so that the listener removal and the interstitial request below still run if
        // stopping the music throws.
        try
        {
            AudioManager.Instance.StopMusic();
        }
        catch (Exception e)
        {
            Debugx.Log(e.Message);
        }

        Singleton<XJEventManager>.Instance.RemoveListener("CHARACTER_DEAD", OnCharacterDead);
        PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);
    }

    /// <summary>
    /// 初始化战斗
    /// </summary>
    void Init()
    {
        // Reached from Start, LoadEventSuccess or WaitInit. Unloading unused assets first frees
        // what a previous run of Init left behind.
        Resources.UnloadUnusedAssets();
        weaponDataDictionary = StrategyGameData.Instance.weaponConfig.weaponDataDictionary;
        profile = StrategyGameData.Instance.profile;
        Transform trans = GameObject.FindWithTag("BGRoot").transform;
        // On a repeated Init the old background is destroyed immediately, so it is gone before the
        // new one is instantiated.
        if (currentBG != null)
        {
            DestroyImmediate(currentBG);
        }

        // Mission picks one of two backgrounds with equal chance: a roll below 0.5, such as 0.3,
        // gives the first and anything else gives the second.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Mission)
        {
            //获取背景
            //根据随机数，生成不同节奏的背景
            if (UnityEngine.Random.Range(0, 1f) < 0.5f)
            {
                GameObject bgPrefab = Resources.Load("Prefab/Background/MainMissionBG_1") as GameObject;
                currentBG = Instantiate(bgPrefab, GameObject.FindWithTag("BGRoot").transform);
            }
            else
            {
                GameObject bgPrefab = Resources.Load("Prefab/Background/MainMissionBG_2") as GameObject;
                currentBG = Instantiate(bgPrefab, GameObject.FindWithTag("BGRoot").transform);
            }
        }
        else
        {
            // Endless attaches a DropPackManager only if none is present, adds an EnemyFactory,
            // and resets both endless totals to zero.
            if (!gameObject.HasComponent<DropPackManager>())
            {
                gameObject.AddComponent<DropPackManager>();
            }
            gameObject.AddComponent<EnemyFactory>();
            //获取背景
            GameObject bgPrefab = Resources.Load("Prefab/Background/EndlessBG") as GameObject;
            currentBG = Instantiate(bgPrefab, GameObject.FindWithTag("BGRoot").transform);
            EndlessTotalFuck = 0;
            EndlessTotalExp = 0f;
        }
        // Stretches the background over its parent: anchors span 0 to 1, both offsets are zero and
        // scale is one.
        RectTransform rt = currentBG.GetComponent<RectTransform>();
        rt.anchoredPosition = Vector3.zero;
        rt.anchorMax = Vector3.one;
        rt.anchorMin = Vector3.zero;
        rt.localScale = Vector3.one;
        rt.offsetMin = Vector3.zero;
        rt.offsetMax = Vector3.zero;
        currentBG.transform.localScale = Vector3.one;

        CharacterLoader loader = GetComponent<CharacterLoader>();

        // A first-time player is put on stage 1000, and that value is also written back to
        // currentStageId.
        if (!PlayerPrefs.HasKey(KeyCenter.FIRST_ENTER_GAME))
        {
            loader.Init(StrategyGameData.Instance.currentStageId = "1000");
        }
        else
        {
            loader.Init(StrategyGameData.Instance.currentStageId);
        }

        // Mission uses PointConfig[0] and Endless uses PointConfig[1] for both bases and the main
        // player.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Mission)
        {
            CharacterLoader.Instance.GenerateBase(TeamType.Player, PointConfig[0].PlayerBasePosition);
            CharacterLoader.Instance.GenerateBase(TeamType.Opponent, PointConfig[0].EnemyBasePosition);

            MainPlayer = loader.GeneratePlayer(PointConfig[0].MainPlayerPosition);
        }

        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            CharacterLoader.Instance.GenerateBase(TeamType.Player, PointConfig[1].PlayerBasePosition);
            CharacterLoader.Instance.GenerateBase(TeamType.Opponent, PointConfig[1].EnemyBasePosition);

            MainPlayer = loader.GeneratePlayer(PointConfig[1].MainPlayerPosition);
        }
        //UI初始化
        Singleton<XJEventManager>.Instance.PostNotification("GENERATE_MAINPLAYER", this, EventArgs.Empty);
        PlayerRage = MainPlayer.GetComponent<PlayerRage>();

        Singleton<UIManager>.Instance.Init();


        if (SceneManager.GetActiveScene().name.Equals("FightScene_Test"))
        {
            Singleton<ContextManager>.Instance.Push(new FightViewContext());
        }
        else
        {

            Singleton<ContextManager>.Instance.Push(new FightViewContext());
        }

        // Opponent spawning runs as a coroutine hosted by this manager. GameEnd is reset after
        // RESOURCES_LOAD_OVER, so the end-of-fight checks apply again.
        StartCoroutine(loader.CallOpponent());
        Singleton<XJEventManager>.Instance.PostNotification("RESOURCES_LOAD_OVER", this, EventArgs.Empty);
        GameEnd = false;
    }

    /// <summary>
    /// Restarts the fight without reloading the scene: it marks the spawned characters dead, then
    /// WaitInit reruns Init half a second later.
    /// </summary>
    public void InitForTest()
    {
        KillAllCharacter();
        StartCoroutine(WaitInit());
    }

    public void KillAllCharacter()
    {
        KillAllPlayer();
        KillAllOpponent();
    }
    /// <summary>
    /// Starts at index 1, so the first list entry is left untouched, and the leader player is also
    /// skipped.
    /// </summary>
    public void KillAllPlayer()
    {
        int playerListNum = CharacterLoader.Instance.PlayerTeamList.Count;
        for (int i = 1; i < playerListNum; i++)
        {
            if (!CharacterLoader.Instance.PlayerTeamList[i].Extension.IsLeaderPlayer)
            {
                CharacterLoader.Instance.PlayerTeamList[i].State = CharacterState.DEAD;
            }
        }
    }
    /// <summary>
    /// Marks every opponent from index 1 onward dead; the first entry is left as is.
    /// </summary>
    public void KillAllOpponent()
    {
        int opponentListNum = CharacterLoader.Instance.OpponentTeamList.Count;
        for (int i = 1; i < opponentListNum; i++)
        {
            CharacterLoader.Instance.OpponentTeamList[i].State = CharacterState.DEAD;
        }
    }
    IEnumerator WaitInit()
    {
        yield return Yielders.GetWaitForSeconds(0.5f);
        this.Init();
    }
    IEnumerator FightDelay()
    {
        yield return Yielders.GetWaitForSeconds(FIGHT_DELAY_TIME);
    }

    /// <summary>
    /// The sender of every CHARACTER_DEAD notification must be a Character for the cast below.
    /// </summary>
    void OnCharacterDead(object sender, EventArgs e)
    {
        Character character = (Character)sender;
        // Base deaths decide the fight: the player base posts GAME_FAIL and the enemy base posts
        // GAME_WIN. GameEnd lets only the first of these post a result.
        if (character.Extension.IsBase)
        {
            if (character.Extension.TeamType == TeamType.Player)
            {
                if (!GameEnd)
                {
                    Singleton<XJEventManager>.Instance.PostNotification("GAME_FAIL", character, EventArgs.Empty);
                    CharacterLoader.Instance.StopAllCoroutines();
                }
                GameEnd = true;
            }
            if (character.Extension.TeamType == TeamType.Opponent)
            {
                if (!GameEnd)
                {
                    Singleton<XJEventManager>.Instance.PostNotification("GAME_WIN", character, EventArgs.Empty);
                    CharacterLoader.Instance.StopAllCoroutines();
                }
                GameEnd = true;
            }
        }
        else
        {
            // A leader death is also a loss. The ground collider is made solid and the player's
            // bone rigidbody is pushed upward with a force of 30000, so the ragdoll lands on the
            // ground.
            if (character.Extension.IsLeaderPlayer)
            {
                /*優化屍體假死*/
                if (!GameEnd)
                {
                    Singleton<XJEventManager>.Instance.PostNotification("GAME_FAIL", character, EventArgs.Empty);
                    MainPlayer.GetComponentInChildren<Spine.Unity.Modules.SkeletonRagdoll2D>().Apply();
                    CharacterLoader.Instance.StopAllCoroutines();
                    BoxCollider2D groundCollider = GameObject.Find("BGRoot").transform.FindDeepChild("Collider").Find("Ground").GetComponent<BoxCollider2D>();
                    groundCollider.isTrigger = false;
                    MainPlayer.transform.FindDeepChild("bone").GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 30000));
                    CharacterLoader.Instance.StopAllCoroutines();
                }

                GameEnd = true;
            }
        }

        // Every 100th death, for example at counts 100 and 200, unused assets are unloaded.
        ++killCount;
        if(killCount % 100 == 0)
        {
            Resources.UnloadUnusedAssets();
            Debugx.Log("Resources.UnloadUnusedAssets执行");
        }
    }
}
