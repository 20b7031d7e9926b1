/*
 * Keeps exactly one Movement in control and chooses it by CharacterState: the first entry of
 * Extension.movements whose tag matches the requested state. A request refused because the current
 * movement keeps control is not lost, since state holds the value and ApplyState retries it every
 * Update. A movement assigned directly through CurrentMovement waits until the next Update to gain
 * control. The switching flag defers State changes made inside LosingControl or GainingControl to
 * the loop in ApplyState. Most data properties forward to Character_Extension.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 角色。数据与功能在 Character_Extension 上，这里负责状态与移动器：
    /// 设置 State 时立即切换到该状态的移动器（当前移动器 ForceMaintainControl 时保持，死亡、击飞、冰冻、眩晕及攻击中的翻滚除外），
    /// 每帧：重新尝试切换 → AI决策 → 攻击请求 → DoMove → 动画 → Extension.DoUpdate
    /// </summary>
    public class Character : PoolObject, IMob, IStrategy
    {
        private Character_Extension extension;
        private Movement currentMovement;

        /// <summary>
        /// The last requested state. It can differ from the controlling movement's own state while
        /// that movement keeps control or when no movement matches.
        /// </summary>
        private CharacterState state;

        /// <summary>
        /// 由 Extension.Init 直接指定的移动器，下一次更新时才获得控制权
        /// </summary>
        private bool movementAssigned;

        /// <summary>
        /// 指定移动器之后是否有人请求过状态
        /// </summary>
        private bool stateRequested;

        /// <summary>
        /// 正在切换移动器（切换中设置的状态在切换完成后再处理）
        /// </summary>
        private bool switching;

        private Movement animatedMovement;
        private AnimationState lastAnimationState;

        private Vector2 velocity;
        private Vector2 previousVelocity;
        private int lastFacedDirection;

        /// <summary>
        /// 一次状态请求最多连续切换的次数（移动器在交接时又改变状态）
        /// </summary>
        private const int MAX_SWITCH_PER_REQUEST = 4;

        public event EventHandler<AnimationEventArgs> ChangeAnimationState;

        public Character_Extension Extension
        {
            get
            {
                if (extension == null)
                {
                    extension = GetComponent<Character_Extension>();
                }
                return extension;
            }
        }

        /// <summary>
        /// 人物数据，即 Extension.CharacterData
        /// </summary>
        public CharacterData CharacterData
        {
            get { return Extension.CharacterData; }
            set { Extension.CharacterData = value; }
        }

        /// <summary>
        /// 请求的状态，设置时切换到对应的移动器
        /// </summary>
        public CharacterState State
        {
            get { return state; }
            set
            {
                state = value;
                stateRequested = true;
                // The request is applied at once only outside a switch, when no directly assigned
                // movement is still waiting for its first Update, and once some movement exists.
                // Otherwise ApplyState picks up the stored value in a later Update.
                if (!switching && !movementAssigned && currentMovement != null)
                {
                    ApplyState();
                }
            }
        }

        /// <summary>
        /// 当前掌握控制权的移动器
        /// </summary>
        public Movement CurrentMovement
        {
            get { return currentMovement; }
            set
            {
                // Direct assignment skips LosingControl and GainingControl; the next Update calls
                // GainingControl. Clearing stateRequested lets that Update adopt the movement's
                // own state unless State is set in between.
                currentMovement = value;
                movementAssigned = true;
                stateRequested = false;
            }
        }

        public AnimationBridge AnimationBridge { get; set; }

        public Attacks Attacks
        {
            get { return Extension.Attacks; }
        }

        public BaseInput Input
        {
            get { return Extension.Input; }
        }

        public AI ai
        {
            get { return Extension.AI; }
        }

        public bool Grounded { get; set; }

        public TeamType TeamType
        {
            get { return Extension.TeamType; }
            set { Extension.TeamType = value; }
        }

        public int SortingOrder
        {
            get { return Extension.SortingOrder; }
            set { Extension.SortingOrder = value; }
        }

        public Movement[] movements
        {
            get { return Extension.movements; }
            set { Extension.movements = value; }
        }

        public Attack ActiveAttack { get; set; }

        #region IStrategy
        public string CharacterId
        {
            get { return CharacterData.Id; }
            set { CharacterData.Id = value; }
        }

        public float MaxBlood
        {
            get { return Extension.MaxBlood; }
            set { Extension.MaxBlood = value; }
        }

        public float Blood
        {
            get { return Extension.Blood; }
            set { Extension.SetBlood(value, true); }
        }

        public float DefenceValue
        {
            get { return Extension.DefenceValue; }
            set { Extension.DefenceValue = value; }
        }

        public float AttackValue
        {
            get { return Extension.AttackValue; }
            set { Extension.AttackValue = value; }
        }
        #endregion

        #region IMob
        public AnimationState AnimationState
        {
            get { return currentMovement != null ? currentMovement.AnimationState : AnimationState.IDLE0; }
        }

        public int FacingDirection
        {
            get { return Extension.FacingDirection; }
        }

        public int LastFacedDirection
        {
            get { return lastFacedDirection; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
        }

        public Vector2 PreviousVelocity
        {
            get { return previousVelocity; }
        }

        public float Gravity
        {
            get { return Physics2D.gravity.y; }
        }

        public void SetVelocityX(float x)
        {
            // Each setter snapshots the whole vector first, so previousVelocity is the value
            // before the latest call. From (1, 2), SetVelocityX(3) leaves previous (1, 2) and
            // velocity (3, 2); a following SetVelocityY(0) leaves previous (3, 2) and velocity (3,
            // 0).
            previousVelocity = velocity;
            velocity.x = x;
        }

        public void SetVelocityY(float y)
        {
            previousVelocity = velocity;
            velocity.y = y;
        }

        public void AddVelocity(float x, float y)
        {
            previousVelocity = velocity;
            velocity = new Vector2(velocity.x + x, velocity.y + y);
        }

        public void Translate(float x, float y, bool applyYTransformsInWorldSpace)
        {
            Extension.Translate(x, y, applyYTransformsInWorldSpace);
        }
        #endregion

        /// <summary>
        /// 骨骼翻转之后调用
        /// </summary>
        public void OnSwitchDirection()
        {
            // Records the opposite of the current FacingDirection: a FacingDirection of 1 stores
            // -1.
            lastFacedDirection = -Extension.FacingDirection;
        }

        /// <summary>
        /// 在 time 秒内把角色沿 x 方向推动 distance（direction 为 1 向右，-1 向左）
        /// </summary>
        public void PushCharacter(float distance, float time, int direction)
        {
            // A zero or negative time moves the whole distance in a single Translate call.
            if (time <= 0f)
            {
                Extension.Translate(distance * direction, 0, false);
                return;
            }
            // The speed covers the distance in the given time: distance 2, time 0.5 and direction
            // -1 give -4 units per second. Each call starts its own coroutine, so overlapping
            // pushes add up.
            StartCoroutine(Push(distance / time * direction, time));
        }

        private IEnumerator Push(float speed, float time)
        {
            while (time > 0f && !Extension.IsDead)
            {
                // The last step is clamped to the time left, so the total moved equals the
                // distance unless the character dies first. With 0.02 s left and a 0.033 s frame,
                // it moves speed × 0.02 and stops.
                float delta = Mathf.Min(Time.deltaTime, time);
                time -= delta;
                Extension.Translate(speed * delta, 0, false);
                yield return null;
            }
        }

        void Update()
        {
            if (currentMovement == null)
            {
                return;
            }

            //出场时 Extension.Init 直接指定的移动器
            if (movementAssigned)
            {
                // Handles a movement assigned by Extension.Init: if nobody has set State since the
                // assignment, state takes the movement's own value.
                movementAssigned = false;
                if (!stateRequested)
                {
                    state = currentMovement.CharacterState;
                }
                // switching is raised so that State changes made in GainingControl are only
                // stored; the ApplyState call that follows acts on them.
                switching = true;
                currentMovement.GainingControl();
                switching = false;
                // Clearing animatedMovement makes the check after DoMove announce this movement's
                // animation.
                animatedMovement = null;
            }

            //上一帧保持控制的移动器可能已经放手
            ApplyState();

            if (!Extension.IsDead)
            {
                //AI决策
                AI ai = Extension.AI;
                // Decide runs only when both Sense and UpdateTimer return true. Its result goes
                // through the State setter and so through ApplyState.
                if (ai != null && ai.Sense() && ai.UpdateTimer())
                {
                    State = ai.Decide();
                }

                //攻击请求：空中攻击可以打断跳跃
                Attacks attacks = Extension.Attacks;
                // An attack request takes over unless the current movement keeps control, but a
                // JumpMovement can always be interrupted. The request is skipped when the Attacks
                // movement already has control.
                if (attacks != null && currentMovement != attacks && attacks.WantsAttack()
                    && (!currentMovement.ForceMaintainControl() || currentMovement is JumpMovement))
                {
                    SwitchMovement(attacks);
                    // The field is set directly because the switch has already happened. The
                    // ApplyState call afterwards reconciles any state that Attack itself
                    // requested.
                    state = CharacterState.ATTACK;
                    attacks.Attack();
                    ApplyState();
                }
            }

            // DoMove and the steps after it run for dead characters too; only the AI and attack
            // requests are skipped.
            currentMovement.DoMove();

            //动画：移动器或其动画状态改变时通知
            if (currentMovement != animatedMovement || currentMovement.AnimationState != lastAnimationState)
            {
                AnnounceAnimation();
            }

            Extension.DoUpdate();
        }

        /// <summary>
        /// 切换到当前状态对应的移动器（切换过程中状态又变了就继续切换）
        /// </summary>
        private void ApplyState()
        {
            // Each pass re-reads state, because LosingControl or GainingControl may change it
            // while switching is set. If the new movement's GainingControl requests a further
            // state, the next pass switches again. After four switches the loop stops, and any
            // remaining request waits for the next Update.
            for (int i = 0; i < MAX_SWITCH_PER_REQUEST; i++)
            {
                Movement desired = FindMovement(state);
                // When no movement has this state, or the matching movement already has control,
                // the request stays stored and nothing changes.
                if (desired == null || desired == currentMovement)
                {
                    return;
                }
                // A movement that keeps control is replaced only when BreaksControl accepts the
                // requested state.
                if (currentMovement.ForceMaintainControl() && !BreaksControl(state))
                {
                    return;
                }
                SwitchMovement(desired);
            }
        }

        private void SwitchMovement(Movement movement)
        {
            // The try/finally clears switching even if LosingControl or GainingControl throws, so
            // later State sets are not deferred. If LosingControl throws, currentMovement is left
            // unchanged.
            switching = true;
            try
            {
                currentMovement.LosingControl();
                currentMovement = movement;
                movement.GainingControl();
            }
            finally
            {
                switching = false;
            }
            //换过移动器立即通知动画（同一帧内又换回原来的也会重新播放）
            AnnounceAnimation();
        }

        private void AnnounceAnimation()
        {
            // Remembering the announced movement and animation state lets Update skip the event
            // until one of them changes.
            animatedMovement = currentMovement;
            lastAnimationState = currentMovement.AnimationState;
            if (ChangeAnimationState != null)
            {
                ChangeAnimationState(this, new AnimationEventArgs(lastAnimationState, IsLoop(lastAnimationState)));
            }
        }

        private Movement FindMovement(CharacterState state)
        {
            Movement[] list = Extension.movements;
            if (list == null)
            {
                return null;
            }
            for (int i = 0; i < list.Length; i++)
            {
                // Null entries are skipped, and the first match wins when several movements share
                // a state.
                if (list[i] != null && list[i].CharacterState == state)
                {
                    return list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 死亡、击飞、冰冻、眩晕可以打断任何保持控制的移动器（已死亡的除外），翻滚可以打断攻击
        /// </summary>
        private bool BreaksControl(CharacterState state)
        {
            // Once DeathMovement has control, no state can break it.
            if (currentMovement == Extension.DeathMovement)
            {
                return false;
            }
            // ROLLING breaks control only while the Attacks movement holds it. The other four
            // states break any movement except DeathMovement.
            return state == CharacterState.DEAD || state == CharacterState.BEAT_UP
                || state == CharacterState.BUFF_FROZEN || state == CharacterState.BUFF_DIZZY
                || (state == CharacterState.ROLLING && currentMovement == Extension.Attacks);
        }

        /// <summary>
        /// 持续状态的动画循环播放，一次性的动作只播一次
        /// </summary>
        private static bool IsLoop(AnimationState state)
        {
            switch (state)
            {
                case AnimationState.IDLE0:
                case AnimationState.IDLE1:
                case AnimationState.IDLE2:
                case AnimationState.MOBILE0:
                case AnimationState.MOBILE1:
                case AnimationState.BACK:
                case AnimationState.STOP:
                case AnimationState.FLY0:
                case AnimationState.FLY1:
                case AnimationState.FLY2:
                case AnimationState.JUMP1:
                case AnimationState.DROP0:
                    return true;
                default:
                    return false;
            }
        }
    }
}
