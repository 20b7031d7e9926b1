/*
 * Listens to the character's ChangeAnimationState event and sets every SkeletonAnimation under it
 * to the new animation name, loop flag and time scale. Attack, skill and aerial-attack states
 * start a wait, as long as the current animation, that ends the attack. FLY3 does the same to end
 * the blast-up, and DIE cancels a pending attack end. Pause, UnPause and the hit stop from
 * AnimationStuck all write the time scale; a pause made during a hit stop keeps the animation
 * frozen. Death recycling is a coroutine that the caller starts, and bumping recycleVersion voids
 * it.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 动画桥：把角色的动画状态播放到骨骼动画上（挂在 Skeleton 上或角色根节点上）。
    /// NPC 的攻击以攻击动画播完为结束，击飞以落地动画（FLY3）播完为结束。
    /// </summary>
    public class AnimationBridge : MonoBehaviour
    {
        /// <summary>
        /// 打击停顿每命中一个目标停顿的时间
        /// </summary>
        private const float STUCK_TIME_PER_HIT = 0.05f;
        /// <summary>
        /// Caps the hits counted, so one hit stop lasts at most 3 × 0.05 = 0.15 seconds.
        /// </summary>
        private const int STUCK_HIT_MAX = 3;

        protected Character character;
        /// <summary>
        /// Filled in Start from children only when not already set. Every timed wait reads its
        /// length from the first entry.
        /// </summary>
        protected SkeletonAnimation[] skeletonAnimation;
        /// <summary>
        /// Reapplied on every state change, so playing a new animation during a pause keeps it
        /// frozen.
        /// </summary>
        protected bool isPause;

        /// <summary>
        /// 回收协程的序号，StopRecycleCoroutine 使正在等待的回收作废
        /// </summary>
        private int recycleVersion;

        public event EventHandler<SkinChangeEventArgs> SkinChangeEvent;

        public SkeletonAnimation[] SkeletonAnimation
        {
            get { return skeletonAnimation; }
        }

        void Start()
        {
            character = GetComponent<Character>();
            if (character == null)
            {
                character = GetComponentInParent<Character>();
            }
            // 只展示模型时（如解锁界面）没有角色
            if (character == null)
            {
                // Returns before subscribing and before collecting skeletons, so the bridge then
                // does nothing on state changes.
                return;
            }
            character.ChangeAnimationState += AnimationStateChanged;
            if (skeletonAnimation == null)
            {
                skeletonAnimation = GetComponentsInChildren<SkeletonAnimation>();
            }
            // Gives the character a reference back to this bridge.
            character.AnimationBridge = this;
            isPause = false;
        }

        void OnDestroy()
        {
            if (character != null)
            {
                character.ChangeAnimationState -= AnimationStateChanged;
            }
        }

        protected virtual void AnimationStateChanged(object sender, AnimationEventArgs args)
        {
            // Animation names are the enum names; for example, ATTACK0 plays the animation named
            // ATTACK0.
            string animationName = args.State.ToString();
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                // Setting the scale here also ends a running hit stop early when the animation is
                // not paused.
                skeletonAnimation[i].timeScale = isPause ? 0f : 1f;
                skeletonAnimation[i].loop = args.Loop;
                skeletonAnimation[i].AnimationName = animationName;
            }

            switch (args.State)
            {
                case AnimationState.ATTACK0:
                case AnimationState.ATTACK1:
                case AnimationState.ATTACK2:
                case AnimationState.ATTACK3:
                case AnimationState.ATTACK4:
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
                case AnimationState.AERIALLY_ATTACK0:
                case AnimationState.AERIALLY_ATTACK1:
                case AnimationState.AERIALLY_ATTACK2:
                    //攻击动画播完即攻击结束
                    StopCoroutine("WaitAttackOver");
                    StartCoroutine("WaitAttackOver");
                    break;
                case AnimationState.FLY3:
                    // Started by reference with the duration read now, so
                    // StopCoroutine("WaitAttackOver") does not affect it.
                    StartCoroutine(WaitBlastUpOver(CurrentDuration()));
                    break;
                case AnimationState.DIE:
                    // Only the pending attack end is cancelled; a blast-up wait already running
                    // still completes.
                    StopCoroutine("WaitAttackOver");
                    break;
            }
        }

        private IEnumerator WaitAttackOver()
        {
            // The duration is read when the coroutine starts, before its first yield.
            yield return Yielders.GetWaitForSeconds(CurrentDuration());
            character.Extension.Attacks.FinishAttack();
        }

        protected virtual IEnumerator WaitBlastUpOver(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            character.Extension.BlastUpMovement.forceControl = false;
            character.Extension.FinishBlastUp();
        }

        /// <summary>
        /// 死亡动画播完后回收角色
        /// </summary>
        public IEnumerator RecycleAfterDeathAnimationComplete()
        {
            // Captures the version at the start. If StopRecycleCoroutine runs during the waits,
            // the versions differ and the character is not returned. It is also skipped when the
            // character is already pooled.
            int version = recycleVersion;
            //死亡动画在本帧角色更新的最后才开始播放，等一帧再取它的长度
            yield return null;
            yield return Yielders.GetWaitForSeconds(CurrentDuration());
            if (version == recycleVersion && !character.isPooled)
            {
                ResourceManager.Instance.ReturnObjectToPool(character.gameObject);
            }
        }

        public void StopRecycleCoroutine()
        {
            // Only increments the counter. The coroutine still runs out its wait and then does
            // nothing.
            recycleVersion++;
        }

        public void Pause()
        {
            isPause = true;
            SetTimeScale(0f);
        }

        public void UnPause()
        {
            isPause = false;
            // Cancels any hit stop so the animation resumes at full speed at once.
            StopCoroutine("Stuck");
            SetTimeScale(1f);
        }

        /// <summary>
        /// 打击停顿：命中后动画短暂停住
        /// </summary>
        public void AnimationStuck(int hitCount)
        {
            // Ignored for zero or negative hits and while paused. For example, 5 hits give 0.05 ×
            // 3 = 0.15 s, and 2 hits give 0.1 s.
            if (hitCount <= 0 || isPause)
            {
                return;
            }
            // A new hit restarts the stop with its own length rather than adding to the one
            // running.
            StopCoroutine("Stuck");
            StartCoroutine("Stuck", STUCK_TIME_PER_HIT * Mathf.Min(hitCount, STUCK_HIT_MAX));
        }

        private IEnumerator Stuck(float time)
        {
            SetTimeScale(0f);
            yield return Yielders.GetWaitForSeconds(time);
            // Stays frozen if Pause ran during the stop.
            if (!isPause)
            {
                SetTimeScale(1f);
            }
        }

        public void OnSkinChanged(string eventName)
        {
            if (SkinChangeEvent != null)
            {
                // Raised only when there is at least one subscriber.
                SkinChangeEvent(this, new SkinChangeEventArgs(eventName));
            }
        }

        private void SetTimeScale(float timeScale)
        {
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                skeletonAnimation[i].timeScale = timeScale;
            }
        }

        private float CurrentDuration()
        {
            // Reads the first skeleton's current entry on track 0, so every wait uses that
            // skeleton's animation length.
            return skeletonAnimation[0].state.GetCurrent(0).animation.duration;
        }
    }
}
