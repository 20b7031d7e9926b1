/*
 * Drives the player's ground and sky combos and direct skills. TryAttack only queues a request
 * when the state allows one. Update starts the next combo segment through Attacks_Player once
 * ATTACK_OVER has reported the previous attack and input is open. The Spine events chainstart and
 * chainbreak reopen input and end segments. A missed hit or an expired chain delay resets the
 * combo. UseSkill interrupts any combo to start a ready skill. Start must run first, since it
 * caches components, reads ids from config and subscribes to the skeleton's events.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 玩家技能控制器
/// </summary>
public class PlayerSkillController : MonoBehaviour
{
    /// <summary>
    /// Spine event names matched in OnSpineResponse: chainstart reopens input and chainbreak ends
    /// the segment.
    /// </summary>
    string ChainStart = "chainstart";
    string ChainBreak = "chainbreak";

    Character character;
    Attacks_Player attacks;
    PlayerInput playerInput;

    SkeletonAnimation skeletonAnimation;

    JumpMovement_Common jumpMovement;

    /// <summary>
    /// Seconds a finished ground segment waits for another press before the combo restarts, read
    /// from global entry 117.
    /// </summary>
    float chainDelayTime;
    /// <summary>
    /// Counts up in Update after a segment ends. Chainbreak sets it to zero and AttackForceBreak
    /// pushes it past the limit.
    /// </summary>
    float currentChainDelayTime;

    /// <summary>
    /// Index of the last ground segment started. -1 means the next attack plays the first segment.
    /// </summary>
    int currentGroundSegment;
    int currentSkySegment;

    /// <summary>
    /// Set once chainbreak or AttackForceBreak has ended the last segment. Only then does the
    /// chain-delay timer run.
    /// </summary>
    bool previousAnimationOver;
    /// <summary>
    /// Cleared whenever a segment or skill starts. It is set again by chainstart on the ground, by
    /// chainbreak in the air, and by any TryAttack made while not jumping.
    /// </summary>
    public bool AnimationAllowInput;
    /// <summary>
    /// Queued press, set by TryAttack and used up by Update when it starts the next segment.
    /// </summary>
    public bool nextInputReady;

    /// <summary>
    /// 技能
    /// </summary>
    string[] attack1Id;
    string[] attack2Id;
    /// <summary>
    /// Fixed three-id sky combo. TryAttack queues only while currentSkySegment is below 2, so
    /// indexes stay between 0 and 2.
    /// </summary>
    string[] attack3Id;

    /// <summary>
    /// Characters hit by the last reported attack. Zero restarts the combo at its first segment.
    /// </summary>
    int lastAttackHitCount;
    /// <summary>
    /// False from the start of a segment until ATTACK_OVER arrives, which blocks the next segment
    /// in between.
    /// </summary>
    bool recieveMessage;

    /// <summary>
    /// 如果上一段引发了Animation的转换，那么需要等待下一帧
    /// </summary>
    public bool WaitAFrameForAnimationChange;

    /// <summary>
    /// 正在空中攻击？
    /// </summary>
    private bool isSkyAttacking;

    public int CurrentGroundSegment
    {
        get { return currentGroundSegment; }
    }

    public bool PreviousAnimationOver
    {
        get { return previousAnimationOver; }
        set { previousAnimationOver = value; }
    }

    public int CurentSkySegment
    {
        get
        {
            return currentSkySegment;
        }
    }

    void Start()
    {
        character = GetComponent<Character>();
        attacks = GetComponent<Attacks_Player>();
        playerInput = GetComponent<PlayerInput>();
        // Needs a child named Skeleton. Transform.Find returns null otherwise, and the
        // GetComponent call then throws.
        skeletonAnimation = transform.Find("Skeleton").GetComponent<SkeletonAnimation>();
        jumpMovement = (JumpMovement_Common)character.Extension.JumpMovement;

        chainDelayTime = StrategyGameData.Instance.globalDataConfig.globalDataDictionary["117"].value;
        // Ground combo ids come from character 1000's attackId_1, split on '|'. For example,
        // "a|b|c" gives three segments with indexes 0 to 2.
        attack1Id = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].attackId_1.Split('|');
        attack2Id = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].attackId_2.Split('|');
        attack3Id = new string[] { "20000", "20001", "20002" };

        // -1 so that the first increment in Update selects index 0.
        currentGroundSegment = -1;
        currentSkySegment = -1;

        AnimationAllowInput = true;
        nextInputReady = false;

        // Starting as over lets the chain-delay timer run before any attack.
        previousAnimationOver = true;

        lastAttackHitCount = 0;
        // Starts true so the first attack does not wait for an ATTACK_OVER that was never sent.
        recieveMessage = true;

        isSkyAttacking = false;
        WaitAFrameForAnimationChange = false;

        skeletonAnimation.state.Event += OnSpineResponse;
    }

    /// <summary>
    /// The global listeners follow the enabled state. While disabled, ATTACK_OVER is missed and
    /// recieveMessage stays false until the next one arrives.
    /// </summary>
    void OnEnable()
    {
        XJEventManager.Instance.AddListener("SKILL_RELEASE", OnSkillRelease);
        XJEventManager.Instance.AddListener("ATTACK_OVER", OnAttackOver);
    }

    void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("SKILL_RELEASE", OnSkillRelease);
        XJEventManager.Instance.RemoveListener("ATTACK_OVER", OnAttackOver);
    }

    private void OnSkillRelease(object sender, System.EventArgs e)
    {
        MagicSkillEventArgs magicSkillEventArgs = (MagicSkillEventArgs)e;
        // Skill releases raised elsewhere become attack data at the position the event carries.
        attacks.PrepareAttackData(magicSkillEventArgs.skillPosition, magicSkillEventArgs.skillId);
    }

    private void OnAttackOver(object sender, System.EventArgs e)
    {
        // The event args must be an AttackReturnEventArgs with a non-null list. The list's Count
        // decides whether the combo continues.
        lastAttackHitCount = ((AttackReturnEventArgs)e).ThisAttackDamagedCharacterList.Count;
        recieveMessage = true;
    }

    /// <summary>
    /// Resets both combos so the next ground or sky attack starts at its first segment.
    /// </summary>
    public void JumpFinish()
    {
        //重置序数
        currentSkySegment = -1;
        currentGroundSegment = -1;
    }

    public void TryAttack()
    {
        // On the ground any press reopens input and clears the sky flag, overriding the wait for
        // chainstart.
        if (!jumpMovement.IsJumping)
        {
            isSkyAttacking = false;
            AnimationAllowInput = true;
        }

        if (AnimationAllowInput)
        {
            if (jumpMovement.IsJumping)
            {
                // In the air a press is queued only above ForbiddenHeight and while fewer than
                // three sky segments have run.
                if (transform.position.y > jumpMovement.ForbiddenHeight)
                {
                    if (currentSkySegment < 2)
                    {
                        nextInputReady = true;
                    }
                }
            }
            else if ((character.State == CharacterState.IDLE_FIGHT) || (character.State == CharacterState.GROUND))
            {
                // Refused while rolling, or while the current segment is the last one: with four
                // ids, a press at segment 3 is ignored.
                if (character.CurrentMovement != character.Extension.RollingMovement && currentGroundSegment != attack1Id.Length - 1)
                {
                    // Only a value past the last index gets here, because the equal case is
                    // excluded above. It wraps to -1 so the next segment is the first.
                    if (currentGroundSegment >= attack1Id.Length - 1)
                    {
                        currentGroundSegment = -1;
                    }
                    nextInputReady = true;
                }
            }
                
        }
    }

    public void UseSkill(string attackId)
    {
        // && binds tighter than ||, so the not-jumping test applies only to the Attacks case. Idle
        // or ground movement passes even while jumping.
        if ((character.CurrentMovement == character.Extension.IdleMovement) || (character.CurrentMovement == character.Extension.GroundMovement)|| (character.CurrentMovement == character.Extension.Attacks)&&!jumpMovement.IsJumping)
        {
            int index = -1;
            // Keeps the position of the last entry whose id matches. It stays -1 if none does.
            for (int i = 0; i < attacks.AttackList.Count; ++i)
            {
                if (attacks.AttackList[i].attackData.id.Equals(attackId))
                {
                    index = i;
                }
            }

            // A skill fires only if its type is Skill, its cooldown is exactly 0 and no other
            // skill attack is running.
            if (attacks.attackDataDictionary[attackId].attackType == AttackType.Skill && attacks.AttackList[index].CurrentCD == 0 && !attacks.IsSkillAttacking)
            {
                // Cancels the combo: input is closed, Attacks_Player's coroutines and the bridge's
                // ChainBreakCounter are stopped, and the current attack is finished before the
                // skill's data is prepared.
                AnimationAllowInput = false;
                attacks.StopAllCoroutines();
                ((PlayerAnimationBridge)character.AnimationBridge).StopCoroutine("ChainBreakCounter");

                attacks.FinishAttack();
                attacks.PrepareAttackData(transform.position, attackId);
                // Cleared so that a pending animation-change wait does not hold up the combo after
                // the skill.
                WaitAFrameForAnimationChange = false;

                attacks.AttackOver();
            }
        }
    }

    /// <summary>
    /// Does nothing while a skill attack runs. Otherwise it ticks the chain-delay timer and starts
    /// a queued ground or sky segment once every gate is open.
    /// </summary>
    void Update()
    {
        if (!attacks.IsSkillAttacking)
        {
           

            if (!jumpMovement.IsJumping)
            {
                if (previousAnimationOver)
                {
                    // Segment 4 sets the timer straight to the limit. The addition below then
                    // exceeds it, so the combo resets to -1 in the same frame.
                    if (currentGroundSegment == 4)
                    {
                        currentChainDelayTime = chainDelayTime;
                    }
                    currentChainDelayTime += Time.deltaTime;
                    // Example: with a delay of 0.5 s and no new segment started, a chainbreak 0.6
                    // s ago resets the ground combo to -1.
                    if (currentChainDelayTime > chainDelayTime)
                    {
                        currentGroundSegment = -1;
                    }
                }

                // All four gates must be open: ATTACK_OVER received, input allowed, a press
                // queued, and no animation-change wait pending.
                if (recieveMessage && AnimationAllowInput && nextInputReady && !WaitAFrameForAnimationChange)
                {
                    // Returns without clearing the queued press, so it is tried again once the
                    // roll ends.
                    if (character.CurrentMovement == character.Extension.RollingMovement)
                    {
                        return;
                    }
                    //檢查這段攻擊是有沒有打到任何一人，沒有的話，就從頭開始
                    if (lastAttackHitCount == 0)
                    {
                        currentGroundSegment = -1;
                    }

                    // Facing follows the held input each time a segment starts.
                    if (character.Input.HorizontalAxis < 0)
                    {
                        character.Extension.SwitchDirection(-1);
                    }
                    else if (character.Input.HorizontalAxis > 0)
                    {
                        character.Extension.SwitchDirection(1);
                    }
                    // Increments first and then indexes: from -1 this plays attack1Id[0], and from
                    // 2 it plays attack1Id[3].
                    attacks.PrepareAttackData(transform.position, attack1Id[currentGroundSegment += 1]);
                    // These flags stay closed until ATTACK_OVER, a new press, and chainstart or a
                    // ground TryAttack reopen them.
                    recieveMessage = false;

                    nextInputReady = false;
                    previousAnimationOver = false;
                    AnimationAllowInput = false;

                    // Segments 0 and 4 hold later segments until chainbreak or WaitForNextAttack
                    // clears the wait flag.
                    if (currentGroundSegment == 0 || currentGroundSegment == 4)
                    {
                        WaitAFrameForAnimationChange = true;
                    }
                }

            }
            else
            {
                //空攻
                if (recieveMessage && AnimationAllowInput && nextInputReady)
                {
                    //检查这段攻击是有没有打到任何一人，没有的话，就从头开始
                    if (lastAttackHitCount == 0)
                    {
                        currentSkySegment = -1;
                    }
                    //状态变更
                    jumpMovement.isAttacking = true;

                    // Same increment-then-index step as the ground combo, over the three fixed sky
                    // ids.
                    attacks.PrepareAttackData(transform.position, attack3Id[currentSkySegment += 1]);
                    recieveMessage = false;

                    nextInputReady = false;
                    previousAnimationOver = false;
                    AnimationAllowInput = false;

                    // Marks the sky combo, so chainstart is ignored and chainbreak reopens input
                    // and finishes the attack.
                    isSkyAttacking = true;
                }
            }
        }
    }

    private void OnSpineResponse(Spine.TrackEntry trackEntry, Spine.Event e)
    {

        //可以接受输入
        if (e.Data.name.Equals(ChainStart) && !isSkyAttacking)
        {
            AnimationAllowInput = true;
        }

        //断链儿
        if (e.Data.name.Equals(ChainBreak))
        {
            if (isSkyAttacking)
            {
                AnimationAllowInput = true;
            }

            // Any chainbreak ends the segment and restarts the chain-delay timer from zero.
            previousAnimationOver = true;
            currentChainDelayTime = 0;

            if (!isSkyAttacking)
            {
                // After a first segment that hit nothing, the character returns to idle and the
                // combo is held briefly. If it hit something, the next segment may start at once.
                if (currentGroundSegment == 0)//第一段攻击
                {
                    //这一段攻击没有击到任何一个
                    if (lastAttackHitCount == 0)
                    {
                        character.State = CharacterState.IDLE_FIGHT;
                        StartCoroutine(WaitForNextAttack());
                    }
                    else
                    {
                        WaitAFrameForAnimationChange = false;
                    }
                }
                else if (currentGroundSegment == -1 || currentGroundSegment == 4)
                {
                    // The same idle-and-wait applies after segment 4, or when the combo has
                    // already been reset.
                    character.State = CharacterState.IDLE_FIGHT;
                    StartCoroutine(WaitForNextAttack());
                }
            }
            else
            {
                // In the air, each chainbreak finishes the current attack.
                character.Extension.Attacks.FinishAttack();
            }
        }
    }

    /// <summary>
    /// Waits ten times the current frame's delta, about 0.17 s at 60 frames per second, then
    /// releases the wait flag.
    /// </summary>
    IEnumerator WaitForNextAttack()
    {
        yield return Yielders.GetWaitForSeconds(Time.deltaTime * 10);
        WaitAFrameForAnimationChange = false;
    }

    /// <summary>
    /// Ends the current segment from outside: it marks the segment over, drops any queued press,
    /// and moves the timer past the limit so the next grounded Update without a skill resets the
    /// combo to -1.
    /// </summary>
    public void AttackForceBreak()
    {
        previousAnimationOver = true;
        currentChainDelayTime = chainDelayTime + Time.deltaTime;
        nextInputReady = false;
    }
}
