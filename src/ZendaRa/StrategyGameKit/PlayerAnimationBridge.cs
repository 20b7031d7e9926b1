/*
 * Connects the player character's animation-state changes to its Spine skeletons and to the
 * gameplay that depends on animation timing. On each state change it sets every skeleton's
 * animation, loop and pause speed. It then starts a coroutine that waits the current track-0
 * animation's duration before ending an attack, skill, air attack, roll, jump phase or blast-up.
 * Two skills also get timed buffs. Spine events from the first skeleton drive the collider's bone
 * following, a running tone, and weapon skin swaps chosen by the weapon level read in Start.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using System;
namespace ZendaRa.StrategyGameKit
{
    public class PlayerAnimationBridge : AnimationBridge
    {
        /// <summary>
        /// 玩家当前武器等级
        /// </summary>
        private int weaponLevel;

        private BuffData buffData;
        private BuffInfo buffInfo;

        // Use this for initialization
        void Start()
        {
            // Requires a Character on this object or on a parent. The bridge subscribes to its
            // state changes and registers itself as its AnimationBridge.
            character = this.GetComponent<Character>();
            if (character == null)
            {
                character = GetComponentInParent<Character>();
            }
            character.ChangeAnimationState += AnimationStateChanged;
            if (skeletonAnimation == null)
            {
                skeletonAnimation = this.GetComponentsInChildren<SkeletonAnimation>();
            }
            character.AnimationBridge = this;
            isPause = false;
            // The equipped weapon's sprite name is parsed as an integer weapon level. Levels 1 to
            // 5 select skin prefixes A to E, and a non-numeric name makes int.Parse throw.
            weaponLevel = int.Parse(StrategyGameData.Instance.weaponConfig.weaponDataDictionary[StrategyGameData.Instance.profile.WeaponId].WeaponSpriteName);
            // Only the first skeleton's Spine events are handled.
            skeletonAnimation[0].state.Event += OnSpineResponse;
        }
        void OnDestroy()
        {
            // Unsubscribes so the character no longer calls a destroyed bridge.
            if (character != null)
            {
                character.ChangeAnimationState -= AnimationStateChanged;
            }
        }

        /// <summary>
        /// Every skeleton plays the animation named after the enum value, frozen with timeScale 0
        /// while isPause is set.
        /// </summary>
        protected override void AnimationStateChanged(object sender, AnimationEventArgs args)
        {
            string animationStr = args.State.ToString();

            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                if (isPause)
                {
                    skeletonAnimation[i].timeScale = 0f;
                }
                else
                {
                    skeletonAnimation[i].timeScale = 1f;
                }
                skeletonAnimation[i].loop = args.Loop;
                skeletonAnimation[i].AnimationName = animationStr;
            }

            switch (args.State)
            {
                // Restarting ChainBreakCounter on each attack means FinishAttack runs only once an
                // attack animation plays through with no new attack. For example, ATTACK1 starting
                // before ATTACK0 ends cancels the ATTACK0 timer.
                case AnimationState.ATTACK0:
                case AnimationState.ATTACK1:
                case AnimationState.ATTACK2:
                case AnimationState.ATTACK3:
                case AnimationState.ATTACK4:
                    StopCoroutine("ChainBreakCounter");
                    StartCoroutine("ChainBreakCounter");
                    break;
                // Skills cancel any pending attack timer and wait the skill's length before ending
                // the attack and allowing input again.
                case AnimationState.SKILL0:
                case AnimationState.SKILL1:
                case AnimationState.SKILL2:
                case AnimationState.SKILL3:
                case AnimationState.SKILL4:
                case AnimationState.SKILL5:
                case AnimationState.SKILL6:
                case AnimationState.SKILL7:
                case AnimationState.SKILL8:
                case AnimationState.SKILL9:
                    StopCoroutine("ChainBreakCounter");
                    StartCoroutine(WaitSkillOver());
                    break;
                // AERIALLY_ATTACK0 and 1 only finish the air attack; AERIALLY_ATTACK2 also
                // finishes the attack.
                case AnimationState.AERIALLY_ATTACK0:
                    StartCoroutine(WaitAirAttackOver_1_2(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.AERIALLY_ATTACK1:
                    StartCoroutine(WaitAirAttackOver_1_2(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.AERIALLY_ATTACK2:
                    StartCoroutine(WaitAirAttackOver(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.ROLLING:
                    StartCoroutine(WaitRollingOver(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.MOBILE0:
                    break;
                case AnimationState.JUMP0:
                    // JumpStep becomes 1 when JUMP0 ends and 4 when DROP1 ends; the other jump and
                    // drop states change nothing here.
                    StartCoroutine(WaitJumpStep0Over(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.JUMP1:
                    break;
                case AnimationState.DROP0:
                    break;
                case AnimationState.DROP1:
                    StartCoroutine("WaitJumpStep3Over");
                    break;
                case AnimationState.HIT0:
                    break;
                case AnimationState.HIT1:
                    break;
                case AnimationState.FLY0:
                    break;
                case AnimationState.FLY1:
                    break;
                case AnimationState.FLY2:
                    break;
                case AnimationState.FLY3:
                    StartCoroutine(WaitBlastUpOver(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.DIE:
                    StartCoroutine(RecycleAfterDeathAnimationComplete());
                    break;
            }
            CustomizedDeal(args.State);
        }

        /// <summary>
        /// Started by name, so the StopCoroutine calls with the same name can cancel it.
        /// </summary>
        protected virtual IEnumerator ChainBreakCounter()
        {
            yield return Yielders.GetWaitForSeconds(skeletonAnimation[0].state.GetCurrent(0).animation.duration);
            character.Extension.Attacks.FinishAttack();
        }

        /// <summary>
        /// The character's Attacks must be an Attacks_Player, or the casts below throw.
        /// </summary>
        protected IEnumerator WaitSkillOver()
        {
            yield return Yielders.GetWaitForSeconds(skeletonAnimation[0].state.GetCurrent(0).animation.duration);
            character.Extension.Attacks.FinishAttack();
            ((Attacks_Player)character.Extension.Attacks).SkillController.AttackForceBreak();
            ((Attacks_Player)character.Extension.Attacks).SkillController.AnimationAllowInput = true;
        }
        protected IEnumerator WaitRollingOver(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            character.State = CharacterState.IDLE_FIGHT;
        }
        protected IEnumerator WaitAirAttackOver_1_2(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            ((JumpMovement_Common)character.Extension.JumpMovement).FinishAirAttack();
        }
        protected IEnumerator WaitAirAttackOver(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            ((JumpMovement_Common)character.Extension.JumpMovement).FinishAirAttack();
            character.Extension.Attacks.FinishAttack();
        }

        /// <summary>
        /// Clears forceControl on the blast-up movement and then finishes the blast-up, once FLY3
        /// has played for its duration.
        /// </summary>
        protected override IEnumerator WaitBlastUpOver(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            character.Extension.BlastUpMovement.forceControl = false;

            character.Extension.FinishBlastUp();
        }

        protected IEnumerator WaitJumpStep0Over(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            ((JumpMovement_Common)character.Extension.JumpMovement).JumpStep = 1;
        }

        protected IEnumerator WaitJumpStep3Over()
        {
            yield return Yielders.GetWaitForSeconds(skeletonAnimation[0].state.GetCurrent(0).animation.duration);
            ((JumpMovement_Common)character.Extension.JumpMovement).JumpStep = 4;
        }

        //对名称做特殊特效的附加
        void CustomizedDeal(AnimationState state)
        {
            // SKILL0 grants pass-through and SKILL5 grants invincibility. Each buff lasts the
            // skill animation's duration and has the character as both source and target.
            switch (state)
            {
                case AnimationState.SKILL0:
                    buffData = new BuffData(BuffType.Buff_PassThrough);
                    buffData.duration = skeletonAnimation[0].state.GetCurrent(0).animation.duration;
                    buffInfo = new BuffInfo(buffData);
                    BuffSystem.GetInstance().AddSingleBuff(buffInfo, character, character);
                    break;
                case AnimationState.SKILL5:
                    buffData = new BuffData(BuffType.Buff_Invincible);
                    buffData.duration = skeletonAnimation[0].state.GetCurrent(0).animation.duration;
                    buffInfo = new BuffInfo(buffData);
                    BuffSystem.GetInstance().AddSingleBuff(buffInfo, character, character);
                    break;
            }
        }

        private void OnSpineResponse(TrackEntry trackEntry, Spine.Event e)
        {
            // Events are matched by name: jump makes the collider follow bone pzh, fall stops
            // that, and run plays the xiaoye_pao tone.
            if (e.Data.name.Equals("jump"))
            {
                character.Extension.ColliderController.FollowBone_Start("pzh");
            }
            if (e.Data.name.Equals("fall"))
            {
                character.Extension.ColliderController.FollowBone_End();
            }

            if (e.Data.name.Equals("run"))
            {
                AudioManager.Instance.PlayTone("xiaoye_pao");
            }

            if (e.Data.name.Equals("wuqi_z"))
            {
                // Weapon level picks the skin prefix; for example, level 3 with wuqi_z applies
                // C_wuqi_z. Levels outside 1 to 5 make no skin call.
                switch (weaponLevel)
                {
                    case 1:
                        OnSkinChanged("A_wuqi_z");
                        break;
                    case 2:
                        OnSkinChanged("B_wuqi_z");
                        break;
                    case 3:
                        OnSkinChanged("C_wuqi_z");
                        break;
                    case 4:
                        OnSkinChanged("D_wuqi_z");
                        break;
                    case 5:
                        OnSkinChanged("E_wuqi_z");
                        break;
                }
            }
            if (e.Data.name.Equals("wuqi_c"))
            {
                switch (weaponLevel)
                {
                    case 1:
                        OnSkinChanged("A_wuqi_c");
                        break;
                    case 2:
                        OnSkinChanged("B_wuqi_c");
                        break;
                    case 3:
                        OnSkinChanged("C_wuqi_c");
                        break;
                    case 4:
                        OnSkinChanged("D_wuqi_c");
                        break;
                    case 5:
                        OnSkinChanged("E_wuqi_c");
                        break;
                }
            }
            if (e.Data.name.Equals("wuqi_te"))
            {
                // wuqi_te applies the same skin name at every weapon level.
                OnSkinChanged("wuqi_te");
            }
        }
    }
}
