/*
 * Runs a scripted tutorial fight as a step machine. currentStep goes from 0 to 5: Update polls the
 * conditions for the current step, and coroutines, button listeners and two XJEventManager events
 * advance it. FindUI waits for the FightView child, caches the controls and calls PrepareStep1,
 * after which Update starts working. Each stage spawns an enemy through CharacterLoader, shows the
 * nvde dialog with a text key, and moves the xinshouyindaoquan ring onto the button to press,
 * often pausing TimeManager until that button is used. The final stage loads HomeScene and records
 * FIRST_ENTER_GAME in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZendaRa;
using Spine.Unity;
using ZendaRa.StrategyGameKit;

public class TeachingStage : MonoBehaviour {

    /// <summary>
    /// Tutorial stage. It starts at 0 and is set by OnAttackOver (1), WaitForGongjianshou (2),
    /// WaitForXiaoemo (3), WaitJump (4) and OnZhaobingClick (5).
    /// </summary>
    int currentStep;
    bool teachReady;

    /// <summary>
    /// One-shot guards. Each is set when its stage's coroutine starts, so Update, which runs every
    /// frame, starts that coroutine once. FindUI clears all of them.
    /// </summary>
    bool waitForCameraMoveOver;
    bool waitForGongjianshou;
    bool waitForJianshiMoveToPlayer;
    bool waitForGongjianshouAttack;
    bool waitForXiaoemo;
    /// <summary>
    /// Works the other way round from the guards: WaitForXiaoemo raises it and Update clears it
    /// once it has started FightWithXiaoemo.
    /// </summary>
    bool gotoXiaoemo;

    /// <summary>
    /// attackStep counts taps accepted by AttackBtnListener; in step 4 the third tap ends the
    /// drill. attackOver stops WaitForAttackOver from pausing again.
    /// </summary>
    int attackStep;
    bool attackOver;

    /// <summary>
    /// The point the player must walk right to in step 0. Update compares only x, so reaching x
    /// &gt;= -1 at any height counts; the finger marker is spawned here.
    /// </summary>
    Vector3 walkToPosition = new Vector3(-1, -1.88f, 0);

    Character player;
    Character jianshi;
    Character gongjianshou;
    Character xiaoemo;
    CameraMove cameraMove;

    GameObject goCache;
    GameObject walkToGameObject;

    GameObject teachingStageUIGO;
    GameObject teachingStageUI;

    GameObject xinshouyindaoquan;
    GameObject xinshouyindaoquanGO;

    GameObject nvdeGO;
    GameObject nvde;

    PlayerInput input;
    Button leftMoveBtn;
    Button rightMoveBtn;
    Button jumpBtn;
    Button attackBtn;
    Button skill1Btn;
    Button skill2Btn;
    Button skill3Btn;
    Button haojiaoBtn;

    LeftButtonControl leftButtonControl;
    RightButtonControl rightButtonControl;

    private void OnEnable()
    {
        // OnAttackOver treats a CAMERA_SHAKE during step 0 as the end of the first attack drill.
        XJEventManager.Instance.AddListener("CAMERA_SHAKE", OnAttackOver);
        XJEventManager.Instance.AddListener("CHARACTER_DEAD", OnCharacterDead);
    }

    private void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("CAMERA_SHAKE", OnAttackOver);
        XJEventManager.Instance.RemoveListener("CHARACTER_DEAD", OnCharacterDead);
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(FindUI());
	}

    /// <summary>
    /// Polls once per frame until a child named FightView exists under this transform, then looks
    /// the buttons up by name. teachReady stays false meanwhile, so Update does nothing.
    /// </summary>
    IEnumerator FindUI()
    {
        teachReady = false;

        while (true)
        {
            if (transform.Find("FightView") != null)
            {
                leftMoveBtn = transform.FindDeepChild("left").GetComponent<Button>();
                rightMoveBtn = transform.FindDeepChild("right").GetComponent<Button>();
                jumpBtn = transform.FindDeepChild("jump").GetComponent<Button>();
                attackBtn = transform.FindDeepChild("AttackButton").Find("normal").GetComponent<Button>();
                haojiaoBtn = transform.FindDeepChild("box_skill/Button").GetComponent<Button>();
                leftButtonControl = leftMoveBtn.GetComponent<LeftButtonControl>();
                rightButtonControl = rightMoveBtn.GetComponent<RightButtonControl>();
                cameraMove = Camera.main.GetComponent<CameraMove>();

                teachReady = true;

                // Resets every wait flag and the attack counter before PrepareStep1, so the step
                // machine starts from a clean step 0.
                waitForCameraMoveOver = false;
                waitForJianshiMoveToPlayer = false;
                gotoXiaoemo = false;
                attackOver = false;
                waitForXiaoemo = false;
                waitForGongjianshou = false;
                waitForGongjianshouAttack = false;
                attackStep = 0;

                PrepareStep1();
                break;
            }
            yield return null;
        }
    }

    // Update is called once per frame
    void Update () {
        if(!teachReady)
            return;

        if (currentStep == 0)
        {
            if (!waitForCameraMoveOver)
            {
                // Once the player reaches walkToPosition.x, movement is locked and the axis zeroed
                // so the character stops, and WaitForCameraMove later spawns jianshi. The return
                // keeps the checks below idle until this has happened.
                if (player.transform.position.x >= walkToPosition.x)
                {
                    nvde.SetActive(false);
                    xinshouyindaoquan.SetActive(false);
                    leftMoveBtn.interactable = false;
                    rightMoveBtn.interactable = false;
                    player.Input.HorizontalAxis = 0;
                    leftButtonControl.enabled = false;
                    rightButtonControl.enabled = false;
                    StartCoroutine(WaitForCameraMove());
                    waitForCameraMoveOver = true;
                    Destroy(walkToGameObject);
                }
                return;
            }

            // jianshi is only assigned half a second after WaitForCameraMove starts, so the
            // distance check waits for it.
            if (jianshi == null)
                return;

            if (!waitForJianshiMoveToPlayer)
            {
                // Starts the first attack prompt once jianshi is within 1.7 units horizontally,
                // for example with the player at x 0 and jianshi at x 1.6.
                if (Mathf.Abs(jianshi.transform.position.x - player.transform.position.x) < 1.7f)
                {
                    StartCoroutine(WaitForJianshiAttack());
                    waitForJianshiMoveToPlayer = true;
                }
            }
        }

        if (currentStep == 1)
        {
            if (!waitForGongjianshou)
            {
                waitForGongjianshou = true;
                StartCoroutine(WaitForGongjianshou());
            }
        }

        if (currentStep == 2)
        {
            if (!waitForGongjianshouAttack)
            {
                // Step 2 waits until gongjianshou's current movement is its attack movement, then
                // starts the roll prompt.
                if (gongjianshou.CurrentMovement == gongjianshou.Extension.Attacks)
                {
                    waitForGongjianshouAttack = true;
                    StartCoroutine(WaitGongjianshouAttack());
                }
            }
        }

        if (currentStep == 3)
        {
            if (!waitForXiaoemo)
            {
                // On entering step 3, and once only, this clears the held horizontal input and
                // turns the player to direction 1.
                input.HorizontalAxis = 0;
                player.Extension.SwitchDirection(1);
                waitForXiaoemo = true;
            }

            if (gotoXiaoemo)
            {
                StartCoroutine(FightWithXiaoemo());
                gotoXiaoemo = false;
            }
        }

        if (currentStep == 4)
        {
            // attackStep reaches 3 on the third accepted tap, since WaitJump reset it to 0.
            // Setting attackOver keeps a pending WaitForAttackOver from pausing again, as long as
            // this runs before its wait ends.
            if (attackStep == 3)
            {
                if (!attackOver)
                {
                    attackOver = true;
                    attackBtn.interactable = false;
                    leftMoveBtn.interactable = false;
                    rightMoveBtn.interactable = false;
                    leftButtonControl.enabled = false;
                    rightButtonControl.enabled = false;
                    StartCoroutine(WaitForSkill());
                }
            }
        }
        
    }

    void OnCharacterDead(object sender, System.EventArgs e)
    {
        Character character = sender as Character;
        // Only the death of a character whose data Id is "101" matters here, and
        // WaitForGongjianshou spawns gongjianshou from that entry. The controls are locked and the
        // pressed state of both move buttons is cleared.
        if (character.Extension.CharacterData.Id.Equals("101"))
        {
            attackBtn.interactable = false;
            leftMoveBtn.interactable = false;
            rightMoveBtn.interactable = false;
            leftButtonControl.enabled = false;
            rightButtonControl.enabled = false;
            // The field is named by the string "isDown", so this must match the field name in the
            // button control classes.
            leftButtonControl.SetPrivateField("isDown", false);
            rightButtonControl.SetPrivateField("isDown", false);
            StartCoroutine(WaitForXiaoemo());
        }
    }

    IEnumerator WaitForSkill()
    {
        // Two seconds after the third attack, this pauses and reveals skill1Btn, which FindSkill1
        // had hidden.
        yield return Yielders.GetWaitForSeconds(2f);
        TimeManager.Instance.Pause(true);

        skill1Btn.gameObject.SetActive(true);
        skill1Btn.enabled = true;

        nvde.SetActive(true);
        nvde.GetComponent<RectTransform>().position = new Vector3(9.3f, 2f);
        nvde.GetComponentInChildren<XJText>().textKey = 9005;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player2";

        yield return null;

        skill1Btn.onClick.AddListener(Skill1ButtonListener);
    }

    void Skill1ButtonListener()
    {
        TimeManager.Instance.UnPause();
        nvde.SetActive(false);
        StartCoroutine(WaitSkillOver());
    }

    IEnumerator WaitSkillOver()
    {
        Destroy(teachingStageUI);
        yield return Yielders.GetWaitForSeconds(1f);
        skill1Btn.interactable = false;
        jumpBtn.interactable = false;

        nvde.SetActive(true);
        nvde.GetComponent<RectTransform>().position = new Vector3(9.3f, 1f);
        nvde.GetComponentInChildren<XJText>().textKey = 9006;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player3";

        // haojiaoBtn becomes pressable here for the first time, since PrepareStep1 disabled it.
        haojiaoBtn.interactable = true;
        haojiaoBtn.onClick.AddListener(OnZhaobingClick);
    }

    void OnZhaobingClick()
    {
        // The step check makes the click act once: currentStep becomes 5, so later clicks do
        // nothing.
        if (currentStep == 4)
        {
            cameraMove.MoveCameraToPosition(new Vector3(0.6f, 0, -10f), 0.4f);
            currentStep = 5;
            StartCoroutine(WaitZhaobingOver());
            nvde.SetActive(false);
        }
    }

    IEnumerator WaitZhaobingOver()
    {
        yield return Yielders.GetWaitForSeconds(2f);
        // Leaves the tutorial for HomeScene and stores FIRST_ENTER_GAME = 1 in PlayerPrefs.
        SMSceneManager.Instance.LoadScreen("HomeScene", "Transitions/SMFadeTransition");
        PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1);
    }

    IEnumerator FightWithXiaoemo()
    {
        // One second after xiaoemo spawns, this reveals the jump button, pauses and points the
        // ring at it. OnJump takes over from there.
        yield return Yielders.GetWaitForSeconds(1f);
        jumpBtn.gameObject.SetActive(true);
        TimeManager.Instance.Pause(true);

        xinshouyindaoquan.SetActive(true);
        xinshouyindaoquan.transform.SetParent(jumpBtn.transform);
        xinshouyindaoquan.transform.localPosition = Vector3.zero;
        

        nvde.SetActive(true);
        // Child 0's scale is set back to 1 because WaitGongjianshouAttack mirrored it with an x
        // scale of -1.
        nvde.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        nvde.GetComponent<RectTransform>().position = new Vector3(9.3f, 1f);
        nvde.GetComponentInChildren<XJText>().textKey = 9004;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player3";

        

        jumpBtn.onClick.AddListener(OnJump);
    }

    void OnJump()
    {
        // Acts only while paused in step 3, so jumps at other times do not advance the tutorial.
        if (TimeManager.Instance.IsPaused && currentStep==3)
        {
            TimeManager.Instance.UnPause();
            nvde.SetActive(false);

            xinshouyindaoquan.SetActive(false);

            input.HorizontalAxis = 0;

            StartCoroutine(WaitJump());
        }
    }

    IEnumerator WaitJump()
    {
        yield return Yielders.GetWaitForSeconds(0.5f);
        // Half a second into the jump, this pauses again and enters step 4. Attack is re-enabled,
        // jump is disabled, and the counter and attackOver are reset for a three-tap drill.
        TimeManager.Instance.Pause();
        attackStep = 0;
        attackOver = false;
        currentStep = 4;
        attackBtn.interactable = true;
        jumpBtn.interactable = false;

        xinshouyindaoquan.SetActive(true);
        xinshouyindaoquan.transform.SetParent(attackBtn.transform);
        xinshouyindaoquan.transform.localPosition = Vector3.zero;
    }

    IEnumerator WaitForXiaoemo()
    {
        yield return Yielders.GetWaitForSeconds(0.5f);
        currentStep = 3;
        // Spawns xiaoemo from character entry "104", 1.5 units to the right of the player at
        // height 1.5.
        xiaoemo = CharacterLoader.Instance.GenerateOneUnit(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["104"], TeamType.Opponent,
            new BornConfig(new Vector3(player.transform.position.x + 1.5f, 1.5f, 0)), StrategyGameData.Instance.npcConfig.npcDataDictionary["10401"]);
        gotoXiaoemo = true;
    }

    IEnumerator WaitGongjianshouAttack()
    {
        // 0.85 s after gongjianshou starts attacking, this pauses with only the right button and
        // its control enabled and the ring placed on that button.
        yield return Yielders.GetWaitForSeconds(0.85f);
        rightMoveBtn.interactable = true;
        rightButtonControl.enabled = true;
        attackBtn.interactable = false;
        rightButtonControl.SetPrivateField("isDown", false);
        TimeManager.Instance.Pause();

        nvde.SetActive(true);
        nvde.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
        nvde.GetComponent<RectTransform>().position = new Vector3(-2f, 0.6f);
        nvde.GetComponentInChildren<XJText>().textKey = 9003;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player4";

        xinshouyindaoquan.SetActive(true);
        xinshouyindaoquan.transform.SetParent(rightMoveBtn.transform);
        xinshouyindaoquan.transform.localPosition = Vector3.zero;

        // Polls every frame while TimeManager reports paused. On a frame where RollButton is DOWN,
        // it unpauses, gives back left movement and attack, and makes the camera follow the
        // player.
        while (TimeManager.Instance.IsPaused)
        {
            if (player.Extension.Input.RollButton == ButtonState.DOWN)
            {
                nvde.SetActive(false);
                xinshouyindaoquan.SetActive(false);

                TimeManager.Instance.UnPause();
                leftMoveBtn.interactable = true;
                leftButtonControl.enabled = true;
                leftButtonControl.SetPrivateField("isDown", false);
                attackBtn.interactable = true;

                cameraMove.SetCameraMode(CameraMode.FollowTarget_Area, player.transform);

                Destroy(teachingStageUI);
            }
            yield return null;
        }
    }

    IEnumerator WaitForJianshiAttack()
    {
        // 0.35 s after jianshi comes close, this shows the attack button with the ring and dialog,
        // then pauses a frame later.
        yield return Yielders.GetWaitForSeconds(0.35f);
        attackBtn.gameObject.SetActive(true);

        xinshouyindaoquan.SetActive(true);
        xinshouyindaoquan.transform.SetParent(attackBtn.transform);
        xinshouyindaoquan.transform.localPosition=Vector3.zero;
        nvde.SetActive(true);
        nvde.GetComponent<RectTransform>().position = new Vector3(4.3f, 1f);
        nvde.GetComponentInChildren<XJText>().textKey = 9002;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player";

        yield return null;
        TimeManager.Instance.Pause();
        // AttackBtnListener is added once here and is reused by the step 4 drill.
        attackBtn.onClick.AddListener(AttackBtnListener);
    }

    void AttackBtnListener()
    {
        // Taps count only while paused, that is, at a prompt. Each accepted tap unpauses, disables
        // the button and schedules WaitForAttackOver: 0.5 s in step 0, 0.42 s in step 4.
        if (TimeManager.Instance.IsPaused)
        {
            TimeManager.Instance.UnPause();
            nvde.SetActive(false);
            attackBtn.interactable = false;
            xinshouyindaoquan.SetActive(false);
            if (currentStep == 0)
                StartCoroutine(WaitForAttackOver(0.5f));
            if(currentStep==4)
                StartCoroutine(WaitForAttackOver(0.42f));
            attackStep++;
        }
    }

    IEnumerator WaitForAttackOver(float time)
    {
        // After the delay it re-pauses and re-prompts unless attackOver was set in the meantime.
        // This repeats the attack prompt until OnAttackOver in step 0, or Update's third-tap check
        // in step 4, sets attackOver.
        yield return Yielders.GetWaitForSeconds(time);
        if (!attackOver)
        {
            TimeManager.Instance.Pause();
            attackBtn.interactable = true;
            xinshouyindaoquan.SetActive(true);
        }
    }

    void OnAttackOver(object sender, System.EventArgs e)
    {
        // Only step 0 reacts: the drill ends, step 1 begins and movement is unlocked. A pointer-up
        // built from the object named EventSystem is then sent to rightButtonControl.
        if (currentStep == 0)
        {
            attackOver = true;
            attackBtn.interactable = true;
            currentStep = 1;
            leftMoveBtn.interactable = true;
            rightMoveBtn.interactable = true;
            leftButtonControl.enabled = true;
            rightButtonControl.enabled = true;
            rightButtonControl.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>()));
        }
    }

    IEnumerator WaitGotoStep2()
    {
        yield return Yielders.GetWaitForSeconds(2f);
    }

    IEnumerator WaitForGongjianshou()
    {
        // Locks movement, spawns gongjianshou from entry "101" at x 5, and passes -2.5 to AddCD on
        // its attacks. Step 2 begins a frame later.
        leftMoveBtn.interactable = false;
        rightMoveBtn.interactable = false;
        player.Input.HorizontalAxis = 0;
        leftButtonControl.enabled = false;
        rightButtonControl.enabled = false;
        gongjianshou = CharacterLoader.Instance.GenerateOneUnit(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["101"], TeamType.Opponent,
            new BornConfig(new Vector3(5f, -1.9f, 0)), StrategyGameData.Instance.npcConfig.npcDataDictionary["10101"]);
        (gongjianshou.Attacks as Attacks_Customized).AddCD(-2.5f);
        yield return null;
        currentStep = 2;
    }

    IEnumerator WaitForCameraMove()
    {
        yield return Yielders.GetWaitForSeconds(0.5f);
        // Half a second after the player stops, this spawns jianshi from entry "100" at x 7. Two
        // seconds later the camera switches to following the player.
        jianshi = CharacterLoader.Instance.GenerateOneUnit(StrategyGameData.Instance.characterDataConfig.characterDataDictionary["100"], TeamType.Opponent,
            new BornConfig(new Vector3(7f, -1.9f, 0)), StrategyGameData.Instance.npcConfig.npcDataDictionary["10001"]);

        yield return Yielders.GetWaitForSeconds(1f);
        yield return Yielders.GetWaitForSeconds(1f);
        cameraMove.SetCameraMode(CameraMode.FollowTarget_Area, player.transform);
    }

    void PrepareStep1()
    {
        // Called from FindUI after the buttons are cached, because it parents the ring to
        // rightMoveBtn and hides jumpBtn and attackBtn.
        player = FightSceneManager.Instance.MainPlayer;

        goCache = Resources.Load("need/Prefab/xinshouyindao_shouzhi") as GameObject;
        walkToGameObject = GameObject.Instantiate(goCache, walkToPosition, Quaternion.identity);

        teachingStageUIGO = Resources.Load("View/FightScene/TeachingStage") as GameObject;

        xinshouyindaoquanGO= Resources.Load("need/Prefab/xinshouyindao_quan") as GameObject;
        xinshouyindaoquan = GameObject.Instantiate(xinshouyindaoquanGO);

        nvdeGO = Resources.Load("Prefab/HomeScene/Converstation") as GameObject;
        // The nvde dialog goes under the UIRoot object and is reused by every later prompt, which
        // changes its position, text key and animation.
        nvde = GameObject.Instantiate(nvdeGO, GameObject.Find("UIRoot").transform);
        nvde.GetComponent<RectTransform>().position = new Vector3(4.3f, 0.5f);
        nvde.GetComponentInChildren<XJText>().textKey = 9001;
        nvde.GetComponentInChildren<XJText>().SetValue();
        nvde.GetComponentInChildren<SkeletonAnimation>().AnimationName = "player2";

        xinshouyindaoquan.transform.SetParent(rightMoveBtn.transform);
        xinshouyindaoquan.transform.localPosition = Vector3.zero;

        input = player.Extension.Input as PlayerInput;
        jumpBtn.gameObject.SetActive(false);
        attackBtn.gameObject.SetActive(false);
        haojiaoBtn.interactable = false;

        // skill1Btn is looked up a frame later in FindSkill1 and stays hidden until WaitForSkill.
        StartCoroutine(FindSkill1());

        // Three infinite-HP buffs, with the player, PlayerBase and EnemyBase as the last argument.
        BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(new BuffData(BuffType.Buff_InfiniteHP)), player, player);
        BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(new BuffData(BuffType.Buff_InfiniteHP)), player, FightSceneManager.Instance.PlayerBase);
        BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(new BuffData(BuffType.Buff_InfiniteHP)), player, FightSceneManager.Instance.EnemyBase);
    }

    IEnumerator FindSkill1()
    {
        // Waits one frame before looking under AttackButton/skill for the Button on its first
        // child.
        yield return null;
        skill1Btn = transform.FindDeepChild("AttackButton").Find("skill").GetChild(0).GetComponent<Button>();
        skill1Btn.gameObject.SetActive(false);
    }
}
