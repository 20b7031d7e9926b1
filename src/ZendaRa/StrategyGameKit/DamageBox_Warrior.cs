/*
 * Pooled hit box for attacks: it finds characters overlapping a box or circle, filters them by
 * team, target type and earlier hits, then damages them. CreateDamageBox takes an instance from
 * the pool, places it at a character, projectile or point, and may start a particle effect. It
 * stores that effect in the DamageBoxInfo, then calls Init, which reads it. Init captures the
 * effect's renderers, builds the physics layer mask, sets effect sorting, posts a camera shake,
 * plays a tone and starts Remove. Remove returns the box to the pool after the duration. Update
 * scans every frame and damages either one chosen target, after which the box goes idle, or every
 * valid target, raising DamageEvent for each hit.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace ZendaRa.StrategyGameKit
{
    public class DamageBox_Warrior : PoolObject
    {
        /// <summary>
        /// Size of the hit buffers. The NonAlloc casts write at most this many results per frame,
        /// so any overlaps beyond that are not seen in that frame.
        /// </summary>
        const int MAX_HIT = 31;

        protected float duration;

        /// <summary>
        /// Instance ids of characters this box has already looked at during the current use. Update
        /// checks it so nobody is processed twice across frames. Remove clears it so a reused box
        /// starts empty.
        /// </summary>
        protected HashSet<int> targetHashSet;

        protected DamageBoxData damageBoxData;

        protected Character character;

        public DamageBoxData DamageBoxData { get { return damageBoxData; } }
        public Character Character {get {return character;}}

        /// <summary>
        /// When set, its TargetDamagedHashSet is shared by every box of that projectile, so a
        /// character is damaged at most once per projectile even when several boxes overlap it.
        /// </summary>
        protected Projectile_Evo parentProjectile;

        private DamageInfoEventArgs damageInfoEventArgs;

        private ParticleSystemRenderer[] particleSystemRenderer;

        /// <summary>
        /// Parallel to the renderer array: each entry is that renderer's sorting order as captured
        /// in InitOnlyOnce. Subtracting minSortingOrder turns these into relative offsets that keep
        /// the effect's internal layering.
        /// </summary>
        private int[] particleSystemRendererInitSortingOrder;

        private SpriteRenderer[] spriteRenderer; // 一般是 字体|buff attack_1这个中的 力场

        private int[] spriteRendererInitSortingOrder;

        // 特效最基础在Status层
        private int minSortingOrder;

        /// <summary>
        /// Buffers are allocated in InitOnlyOnce and reused every frame, so Update allocates
        /// nothing for its casts.
        /// </summary>
        protected RaycastHit2D[] raycastHit2DArray;

        protected CharacterHurtBox[] targetCharacterHurBoxArray;

        /// <summary>
        /// Built in Init from the owner's team and the attack team flags. Update passes it to the
        /// casts, so only colliders on these layers are ever returned.
        /// </summary>
        protected int layerMask; // 用于盒子攻击的不同单位的封装

        static public int GROUND_LAYER = 8;

        private string[] hurtPosition;
        public string AttackDataId; // 该攻击框属于哪个攻击动画.

        private bool hasParticle;

        /// <summary>
        /// False until the first Init. It forces InitOnlyOnce on the first use so the buffers exist
        /// before Update runs.
        /// </summary>
        private bool hasInit;

        private float groundSortingOrderMax;
        private float groundSortingOrderMin;

        /// <summary>
        /// Set after a single-target hit; Update then returns at once for the rest of this use.
        /// Init resets it.
        /// </summary>
        private bool isUsed;
        private DamageBoxInfo damageBoxInfo;

        /// <summary>
        /// Bone that the box tracks each frame when FollowBoneName is set. It is looked up on the
        /// owner's first skeleton.
        /// </summary>
        private Bone followBone;

        /// <summary>
        /// Raised once for each damaged character through OnDamage.
        /// </summary>
        public event EventHandler<DamageInfoEventArgs> DamageEvent;

        /// <summary>
        /// 子弹对象池中的似于构造函数的初始化方法.首次调用一次,之后有特效或留有旧特效的渲染器时再调用,以取本次特效的渲染器.
        /// </summary>
        public virtual void InitOnlyOnce()
        {
            // Reads damageBoxInfo, so it must run only after Init has assigned that field. Init
            // does so before calling it.
            groundSortingOrderMax = CharacterLoader.Instance.GroundSortingOrderMax;
            groundSortingOrderMin = CharacterLoader.Instance.GroundSortingOrderMin;
            raycastHit2DArray = new RaycastHit2D[MAX_HIT];
            targetCharacterHurBoxArray = new CharacterHurtBox[MAX_HIT];
            hurtPosition = new string[MAX_HIT];
            targetHashSet = new HashSet<int>();
            // The effect object is created by CreateDamageBox just before Init. Its child
            // renderers are captured now so later sorting passes can move them.
            if (damageBoxInfo.DamageBoxEffectGameObject != null)
            {
                particleSystemRenderer = damageBoxInfo.DamageBoxEffectGameObject.GetComponentsInChildren<ParticleSystemRenderer>();
                particleSystemRendererInitSortingOrder = new int[particleSystemRenderer.Length];
                int count = 0;
                foreach (ParticleSystemRenderer p in particleSystemRenderer)
                {
                    particleSystemRendererInitSortingOrder[count++] = p.sortingOrder;
                }
                spriteRenderer = damageBoxInfo.DamageBoxEffectGameObject.GetComponentsInChildren<SpriteRenderer>();
                spriteRendererInitSortingOrder = new int[spriteRenderer.Length];
                count = 0;
                foreach (SpriteRenderer s in spriteRenderer)
                {
                    spriteRendererInitSortingOrder[count++] = s.sortingOrder;
                }
                // Lowest initial order across both renderer kinds. Example: particle orders 3 and
                // 5 with a sprite at 4 give a minimum of 3 and offsets 0, 2 and 1.
                minSortingOrder = int.MaxValue;
                for (int i = 0; i < particleSystemRendererInitSortingOrder.Length; ++i)
                {
                    if (particleSystemRendererInitSortingOrder[i] < minSortingOrder)
                    {
                        minSortingOrder = particleSystemRendererInitSortingOrder[i];
                    }
                }
                for (int i = 0; i < spriteRendererInitSortingOrder.Length; ++i)
                {
                    if (spriteRendererInitSortingOrder[i] < minSortingOrder)
                    {
                        minSortingOrder = spriteRendererInitSortingOrder[i];
                    }
                }
            }
            else
            {
                // Null renderers make SetParticleSortingOrder and both sorting passes in Update
                // skip the effect entirely.
                particleSystemRenderer = null;
                spriteRenderer = null;
            }
        }

        /// <summary>
        ///  子弹从对象池中取出使用,每次调用
        /// </summary>
        public virtual void Init(DamageBoxData damageBoxData, Character parent, DamageBoxInfo damageBoxInfo)
        {
            // Cleared so a box reused from the pool can hit again.
            isUsed = false;
            character = parent;
            this.damageBoxInfo = damageBoxInfo;
            this.damageBoxData = damageBoxData;
            AttackDataId = damageBoxInfo.AttackId; //攻击框影响的攻击的名称,以便于处理可见不可见
            parentProjectile = damageBoxInfo.ParentProjectile;
            duration = damageBoxData.duration;
            // The bone is looked up on the owner's skeleton. This needs a non-null parent whenever
            // FollowBoneName is set.
            if (damageBoxInfo.FollowBoneName != null)
            {
                followBone = parent.AnimationBridge.SkeletonAnimation[0].skeleton.FindBone(damageBoxInfo.FollowBoneName);
            }
            // Runs on first use, whenever this use has an effect object, or when the previous use
            // left renderers behind. This way a reused box without an effect drops the old
            // effect's renderers instead of re-sorting them.
            if (!hasInit || damageBoxInfo.DamageBoxEffectGameObject != null || particleSystemRenderer != null)
            {
                InitOnlyOnce();
                hasInit = true;
            }

            // The checks below run in order and each match overwrites the mask. The both-flags
            // case comes last, so it wins even when ToSelf is also set.
            if (character != null)
            {
                if (character.Extension.TeamType == TeamType.Player)
                {
                    // Player-side owner: opponent-only targets Enemy and EnemyBase, teammate-only
                    // or ToSelf targets Player and EnemyBase, and both flags target all three
                    // layers.
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) == 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("EnemyBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("EnemyBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToSelf) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("EnemyBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("EnemyBase");
                    }
                }
                else if (character.Extension.TeamType == TeamType.Opponent)
                {
                    // Opponent-side owner mirrors the player case, with Player and Enemy swapped
                    // and PlayerBase in place of EnemyBase.
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) == 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("PlayerBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("PlayerBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToSelf) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("PlayerBase");
                    }
                    if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                    {
                        layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("PlayerBase");
                    }
                } 
            } else {
                // A box with no owner uses the same masks as a player-side owner. This matches the
                // TeamType.Player default that Update uses for filtering.
                if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) == 0)
                {
                    layerMask = 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("EnemyBase");
                }
                if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                {
                    layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("EnemyBase");
                }
                if ((damageBoxData.attackTeamType & AttackTeamType.ToSelf) != 0)
                {
                    layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("EnemyBase");
                }
                if ((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) != 0 && (damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) != 0)
                {
                    layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("EnemyBase");
                }
            }

            // Places the effect on the ground-depth scale before any hit. A hit later moves it
            // just above the struck target.
            SetParticleSortingOrder(damageBoxData.particleLayerFactor);
            //震动屏幕
            if (damageBoxData.shockScreenTime > 0 && damageBoxData.shockScreenAmplitude > 0)
            {
                // Posted only when both the shake time and the amplitude are positive. The
                // multi-target branch of Update posts it again on each frame that lands hits.
                Singleton<XJEventManager>.Instance.PostNotification("CAMERA_SHAKE", character, new CameraShakeEventArgs(damageBoxData.id));
            }

            AudioManager.Instance.PlayTone(damageBoxData.toneId);

            // Starts the lifetime timer; the box returns to the pool after duration seconds.
            StartCoroutine(Remove());
        }

        /// <summary>
        /// Waits the box's duration. If this instance is still out of the pool, it tells the
        /// owner's attacks that the attack is over (only for the last damage box) and returns
        /// itself to the pool.
        /// </summary>
        IEnumerator Remove()
        {
            yield return Yielders.GetWaitForSeconds(duration);
            // When the object has already been pooled by another path, it is not returned twice
            // and AttackOver is not called.
            if (!isPooled)
            {
                if (damageBoxInfo.IsLastDamageBox && character != null) {
                    character.Extension.Attacks.AttackOver();
                }
                
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
            } else
            {
                Debugx.Log("爆炸盒还有其他回收路径,没有通知技能爆炸盒已经回收");
            }
            // Cleared in both branches so the next use of this instance can hit the same
            // characters again.
            targetHashSet.Clear();
        }

        /// <summary>
        /// Moves every effect renderer to the Character sorting layer. A negative factor keeps each
        /// renderer's own order. Otherwise the factor is mapped linearly from the range 0.9 to 4.1
        /// onto the ground sorting range, and each renderer's relative offset is added.
        /// </summary>
        private void SetParticleSortingOrder(float sortingFactor)
        {
            if (particleSystemRenderer != null)
            {
                for (int count = 0; count < particleSystemRenderer.Length; ++count)
                {
                    particleSystemRenderer[count].sortingLayerName = "Character";
                    if (damageBoxData.particleLayerFactor < 0)
                    {
                        continue;
                    }
                    // Example: ground min 0, max 320, factor 2.5 gives 0 + (1.6 / 3.2) * 320 =
                    // 160, plus the renderer's offset. The cast to int truncates any fraction.
                    particleSystemRenderer[count].sortingOrder = (int)(groundSortingOrderMin + (sortingFactor - 0.9f) / (4.1f - 0.9f) * (groundSortingOrderMax - groundSortingOrderMin) + (particleSystemRendererInitSortingOrder[count] - minSortingOrder));
                }
            }
            if (spriteRenderer != null)
            {
                for (int count = 0; count < spriteRenderer.Length; ++count)
                {
                    spriteRenderer[count].sortingLayerName = "Character";
                    if (damageBoxData.particleLayerFactor < 0)
                    {
                        continue;
                    }
                    // Same mapping for sprites, so sprites and particles keep their relative
                    // layering.
                    spriteRenderer[count].sortingOrder = (int)(groundSortingOrderMin + (sortingFactor - 0.9f) / (4.1f - 0.9f) * (groundSortingOrderMax - groundSortingOrderMin) + (spriteRendererInitSortingOrder[count] - minSortingOrder));
                }
            }
        }

        /// <summary>
        /// Runs a physics overlap each frame while the box is active, then damages the chosen
        /// targets.
        /// </summary>
        void Update()
        {
            if (isUsed)
            {
                return;
            }
            // Tracks the bone's world position and rotation so the box moves with the animation.
            if (damageBoxInfo.FollowBoneName != null)
            {
                transform.position = followBone.GetWorldPosition(character.AnimationBridge.SkeletonAnimation[0].transform);
                transform.rotation = followBone.GetQuaternion();
            }
            int count = 0;
            switch (damageBoxData.boxType)
            {
                case BoxType.Square:
                    // A zero direction and zero distance make the cast a pure overlap test at the
                    // current position, rotated by damageBoxInfo.angle.
                    count = Physics2D.BoxCastNonAlloc(new Vector2(transform.position.x, transform.position.y), damageBoxData.boxSize, damageBoxInfo.angle, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
                case BoxType.Circle:
                    // The radius is half of boxSize.x; boxSize.y is ignored for circles.
                    count = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), damageBoxData.boxSize.x / 2, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
            }
            if (count <= 0)
            {
                return;
            }
            int instanceId = 0;
            int targetCount = 0;
            // 没有角色的攻击框算作玩家一方,和Init中的layerMask一致
            TeamType teamType = character != null ? character.Extension.TeamType : TeamType.Player;
            // Gathers valid targets into the front of targetCharacterHurBoxArray, with each
            // collider's tag at the same index in hurtPosition.
            for (int i = 0; i < count; ++i)
            {
                CharacterHurtBox hurtBox = raycastHit2DArray[i].collider.transform.GetComponentInParent<CharacterHurtBox>();
                if (hurtBox == null)
                {
                    continue;
                }
                // The id is recorded before the team and type filters. A character rejected once
                // is therefore not tested again for the rest of this box's use.
                instanceId = hurtBox.Character.Extension.InstanceId;
                if (targetHashSet.Contains(instanceId))
                {
                    continue;
                }
                else {
                    targetHashSet.Add(instanceId);
                }
                // ToSelf accepts the owner at once and bypasses the team, target-type and base
                // filters below.
                if ((damageBoxData.attackTeamType & AttackTeamType.ToSelf) != 0 && hurtBox.Character == character)
                {
                    targetCharacterHurBoxArray[targetCount] = hurtBox;
                    hurtPosition[targetCount] = raycastHit2DArray[i].collider.gameObject.tag;
                    targetCount++;
                    continue;
                }
                // Skips opponents unless ToAllOpponent is set and teammates unless ToAllTeammate
                // is set. Example: a box with only ToAllOpponent ignores every character on the
                // owner's team.
                if (((damageBoxData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && hurtBox.Character.Extension.TeamType != teamType) || ((damageBoxData.attackTeamType & AttackTeamType.ToAllTeammate) == 0 && hurtBox.Character.Extension.TeamType == teamType))
                {
                    continue;
                }
                // Skips ground, sky or building characters unless the matching AttackTargetType
                // flag is set.
                if ((damageBoxData.attackTargetType & AttackTargetType.ToGround) == 0 && hurtBox.Character.CharacterData.selfType == CharacterType.Ground || (damageBoxData.attackTargetType & AttackTargetType.ToSky) == 0 && hurtBox.Character.CharacterData.selfType == CharacterType.Sky || (damageBoxData.attackTargetType & AttackTargetType.ToBuilding) == 0 && hurtBox.Character.CharacterData.selfType == CharacterType.Building)
                {
                    continue;
                }
                // A leader player's attacks never hit player-side bases.
                if (character != null && character.Extension.IsLeaderPlayer && hurtBox.Character.Extension.IsBase && hurtBox.Character.TeamType == TeamType.Player)
                {
                    continue;
                }
                targetCharacterHurBoxArray[targetCount] = hurtBox;
                hurtPosition[targetCount] = raycastHit2DArray[i].collider.gameObject.tag;
                targetCount++;
            }
            if (targetCount <= 0)
            {
                return;
            }
            // One DamageInfo is shared by every target hit this frame; its CharacterPart is
            // overwritten per target before each Damage call.
            DamageInfo info = new DamageInfo(this);

            // Single mode picks one target: the nearest along x, and among ties the one with the
            // highest sorting order.
            if (damageBoxData.attackCountType == AttackCountType.Single) {
               
                // 最近的,相同攻击距离的选择层次深的
                float minDistance = float.MaxValue;
                // Distance is measured from the owner's x position, or from the box when there is
                // no owner.
                float chPos = character != null ? character.transform.position.x : transform.position.x;
                int nearestCount = 0;
                float epsilon = 0.03f;

                // 筛选出最近的一组
                for (int i = 0; i < targetCount; i++) {
                    float distance = Mathf.Abs(chPos - targetCharacterHurBoxArray[i].transform.position.x);
                    if (minDistance > distance) {
                        minDistance = distance;    
                    }
                }

                // Compacts all targets within 0.03 of the minimum distance into the front of both
                // arrays. Example: distances 1.00, 1.02 and 1.50 keep the first two.
                for (int i = 0; i < targetCount; i++)
                {
                    float distance = Mathf.Abs(chPos - targetCharacterHurBoxArray[i].transform.position.x);
                    if (Mathf.Abs(distance - minDistance) < epsilon)
                    {
                        hurtPosition[nearestCount] = hurtPosition[i];
                        targetCharacterHurBoxArray[nearestCount++] = targetCharacterHurBoxArray[i];
                    }
                }

                // Strict comparison means the earlier entry wins when sorting orders are equal.
                int maxSortingOrder = int.MinValue;
                int maxSorterIndex = -1;
                for (int i = 0; i < nearestCount; ++i)
                {
                    int order = targetCharacterHurBoxArray[i].Character.SortingOrder;
                    if (maxSortingOrder < order)
                    {
                        maxSortingOrder = order;
                        maxSorterIndex = i;
                    }
                }
                if (maxSorterIndex != -1)
                {
                    switch (hurtPosition[maxSorterIndex])
                    {
                        // The collider tag picks the hit part. Any tag other than Head counts as
                        // Body.
                        case "Head":
                            targetCharacterHurBoxArray[maxSorterIndex].hurtPosition = CharacterPart.Head;
                            break;
                        case "Body":
                            targetCharacterHurBoxArray[maxSorterIndex].hurtPosition = CharacterPart.Body;
                            break;
                        default:
                            targetCharacterHurBoxArray[maxSorterIndex].hurtPosition = CharacterPart.Body;
                            break;
                    }
                    info.CharacterPart = targetCharacterHurBoxArray[maxSorterIndex].hurtPosition;

                    // A dead target takes no damage, but the box still goes idle below.
                    if (!targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.IsDead)
                    {
                        // Pauses the owner's animation once for a single hit.
                        if (damageBoxData.isPauseOnce && character != null)
                        {
                            character.AnimationBridge.AnimationStuck(1);
                        }
                        if (parentProjectile != null)
                        {
                            // Already damaged by this projectile: no damage, event or list entry
                            // this time.
                            if (parentProjectile.TargetDamagedHashSet.Contains(targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.InstanceId))
                            {
                                // pass
                            }
                            else
                            {
                                parentProjectile.TargetDamagedHashSet.Add(targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.InstanceId);
                                targetCharacterHurBoxArray[maxSorterIndex].Damage(info);
                                OnDamage(targetCharacterHurBoxArray[maxSorterIndex].Character);
                                if (character != null && !character.Extension.Attacks.ThisAttackDamagedCharacterList.Contains(targetCharacterHurBoxArray[maxSorterIndex].Character))
                                {
                                    character.Extension.Attacks.ThisAttackDamagedCharacterList.Add(targetCharacterHurBoxArray[maxSorterIndex].Character);
                                }
                            }
                        }
                        else
                        {
                            targetCharacterHurBoxArray[maxSorterIndex].Damage(info);
                            OnDamage(targetCharacterHurBoxArray[maxSorterIndex].Character);
                            if (character != null && !character.Extension.Attacks.ThisAttackDamagedCharacterList.Contains(targetCharacterHurBoxArray[maxSorterIndex].Character))
                            {
                                character.Extension.Attacks.ThisAttackDamagedCharacterList.Add(targetCharacterHurBoxArray[maxSorterIndex].Character);
                            }
                        }
                        // Draws the effect one above the target's first skeleton renderer, plus
                        // each renderer's relative offset.
                        if (particleSystemRenderer != null)
                        {
                            for (int rendererIndex = 0; rendererIndex < particleSystemRenderer.Length; ++rendererIndex)
                            {
                                particleSystemRenderer[rendererIndex].sortingOrder = targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.SkeletonMesRender[0].sortingOrder + 1 + (particleSystemRendererInitSortingOrder[rendererIndex] - minSortingOrder);
                            }
                        }
                        if (spriteRenderer != null)
                        {
                            for (int rendererIndex = 0; rendererIndex < spriteRenderer.Length; ++rendererIndex)
                            {
                                spriteRenderer[rendererIndex].sortingOrder = targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.SkeletonMesRender[0].sortingOrder + 1 + (spriteRendererInitSortingOrder[rendererIndex] - minSortingOrder);
                            }
                        }

                    }
                    // Set even when the chosen target was dead, so single mode acts at most once
                    // per use.
                    isUsed = true;
                }
            } else
            {
                // Multi mode damages every gathered target that is alive, and keeps scanning on
                // later frames for new characters until Remove.
                for(int i = 0; i < targetCount; ++i) { 
                    switch(hurtPosition[i])
                    {
                        case "Head":
                            targetCharacterHurBoxArray[i].hurtPosition = CharacterPart.Head;
                            break;
                        case "Body":
                            targetCharacterHurBoxArray[i].hurtPosition = CharacterPart.Body;
                            break;
                        // An unknown tag leaves the hurt box's previous hurtPosition in place.
                        default:
                            break;
                    }
                    info.CharacterPart = targetCharacterHurBoxArray[i].hurtPosition;
                    
                    if (!targetCharacterHurBoxArray[i].Character.Extension.IsDead)
                    {
                        // Here continue skips only this target; the loop goes on to the rest.
                        if (parentProjectile != null) {
                            if (parentProjectile.TargetDamagedHashSet.Contains(targetCharacterHurBoxArray[i].Character.Extension.InstanceId))
                            {
                                continue;
                            }
                            else
                            {
                                parentProjectile.TargetDamagedHashSet.Add(targetCharacterHurBoxArray[i].Character.Extension.InstanceId);
                                targetCharacterHurBoxArray[i].Damage(info);
                            OnDamage(targetCharacterHurBoxArray[i].Character);
                            if (character != null && !character.Extension.Attacks.ThisAttackDamagedCharacterList.Contains(targetCharacterHurBoxArray[i].Character))
                            {
                                character.Extension.Attacks.ThisAttackDamagedCharacterList.Add(targetCharacterHurBoxArray[i].Character);
                            }
                            }
                        } else
                        {
                            targetCharacterHurBoxArray[i].Damage(info);
                            OnDamage(targetCharacterHurBoxArray[i].Character);
                            if (character != null && !character.Extension.Attacks.ThisAttackDamagedCharacterList.Contains(targetCharacterHurBoxArray[i].Character))
                            {
                                character.Extension.Attacks.ThisAttackDamagedCharacterList.Add(targetCharacterHurBoxArray[i].Character);
                            }
                        }
                    }
                }
                // Starts at index 0, so with any targets the effect is always placed over the
                // target with the highest sorting order.
                int maxSortingOrder = int.MinValue;
                int maxSorterIndex = 0;
                for (int i = 0; i < targetCount; ++i)
                {
                    int order = targetCharacterHurBoxArray[i].Character.SortingOrder;
                    if (maxSortingOrder < order)
                    {
                        maxSortingOrder = order;
                        maxSorterIndex = i;
                    }
                }
                if (particleSystemRenderer != null)
                {
                    for (int rendererIndex = 0; rendererIndex < particleSystemRenderer.Length; ++rendererIndex)
                    {
                        // Unlike single mode, no relative offsets are added, so all renderers
                        // share one order.
                        particleSystemRenderer[rendererIndex].sortingOrder = targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.SkeletonMesRender[0].sortingOrder + 1;
                    }
                }
                if (spriteRenderer != null)
                {
                    for (int rendererIndex = 0; rendererIndex < spriteRenderer.Length; ++rendererIndex)
                    {
                        spriteRenderer[rendererIndex].sortingOrder = targetCharacterHurBoxArray[maxSorterIndex].Character.Extension.SkeletonMesRender[0].sortingOrder + 1;
                    }
                }
                if (damageBoxData.isPauseOnce && character != null)
                {
                    // The pause count equals the number of targets gathered this frame.
                    character.AnimationBridge.AnimationStuck(targetCount);
                }
                if (damageBoxData.shockScreenTime > 0 && damageBoxData.shockScreenAmplitude > 0)
                {
                    Singleton<XJEventManager>.Instance.PostNotification("CAMERA_SHAKE", character, new CameraShakeEventArgs(damageBoxData.id));
                }
            }
        }

        /// <summary>
        /// 生成爆炸盒.
        /// 能力的特效播放应当独立在能力的施放之前.
        /// 如果施放能力的时候没有特效.应当不取施法特效,没有特效-1
        /// </summary>
        public static void CreateDamageBox(DamageBoxData damageBoxData, Character character, DamageBoxInfo damageBoxInfo)
        {
            //生成note本体
            GameObject damageBox;
            // Both branches load from the same pool path keyed by the data id and differ only in
            // the final argument, which is chosen by useExistPrefab.
            if (damageBoxData.useExistPrefab)
            {
                damageBox = ResourceManager.Instance.GetObjectFromPool("Prefab/DamageBox/" + damageBoxData.id, true, 1, typeof(DamageBox_Warrior),false);
            }
            else
            {
                damageBox = ResourceManager.Instance.GetObjectFromPool("Prefab/DamageBox/" + damageBoxData.id, true, 1, typeof(DamageBox_Warrior), true);
            }
            
            if (damageBox != null) 
            {
                // With no character, the position is not set here and the instance keeps whatever
                // transform it had.
                if (character != null)
                {
                    if (damageBoxInfo.ParentProjectile != null)
                    {
                        // The x offset is mirrored by the facing direction. Example: facing -1
                        // with offset.x 0.5 places the box 0.5 to the left. A projectile parent
                        // also passes its rotation on.
                        damageBox.transform.position = damageBoxInfo.ParentProjectile.transform.position + new Vector3(character.Extension.FacingDirection * damageBoxData.offset.x, damageBoxData.offset.y, damageBoxData.offset.z);
                        damageBox.transform.rotation = damageBoxInfo.ParentProjectile.transform.rotation;
                    }
                    else
                    {
                        damageBox.transform.position = character.transform.position + new Vector3(character.Extension.FacingDirection * damageBoxData.offset.x, damageBoxData.offset.y, damageBoxData.offset.z);
                        damageBox.transform.rotation = Quaternion.identity;
                    }
                }
                GameObject damageBoxParticle = null;
                //生成粒子效果
                DamageBox_Warrior damageBox_Warrior = damageBox.GetComponent<DamageBox_Warrior>();
                // An effect path of "-1" means no particle, so the renderer arrays stay null.
                if (damageBoxData.effectResourcePath.Equals("-1"))
                {
                    damageBox_Warrior.hasParticle = false;
                }
                else
                {
                    damageBox_Warrior.hasParticle = true;
                    if (damageBoxData.showEffectOnlyWhenTouchGround)
                    {
                        // With showEffectOnlyWhenTouchGround, the effect plays only if the trigger
                        // collider is on the ground layer; otherwise no effect is created.
                        if (damageBoxInfo.Collider2D != null && damageBoxInfo.Collider2D.gameObject.layer == GROUND_LAYER)
                        {
                            Vector3 pos;
                            pos = new Vector3(damageBoxData.particleOffset.x, damageBoxData.particleOffset.y, 0);
                            damageBoxParticle = Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.effectResourcePath, pos + damageBox.transform.position, Quaternion.identity, null, character != null ? character.Extension.FacingDirection : 1, false, damageBoxData.particleDuration);
                        }
                    }
                    else
                    {
                        Vector3 pos;
                        // World offsets are added unrotated and the effect uses identity rotation.
                        if (damageBoxData.particleOffsetType == OffsetType.World)
                        {
                            pos = new Vector3(damageBoxData.particleOffset.x, damageBoxData.particleOffset.y, 0);
                            damageBoxParticle = Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.effectResourcePath, pos + damageBox.transform.position, Quaternion.identity, null, character != null ? character.Extension.FacingDirection : 1, false, damageBoxData.particleDuration);  
                        }
                        else {
                            // Rotates the offset by the box's z angle using the 2D rotation
                            // formula. Example: at 90 degrees, offset (1, 0) becomes (0, 1). The
                            // effect also takes the box's rotation.
                            pos = new Vector3(damageBoxData.particleOffset.x * Mathf.Cos(damageBox.transform.rotation.eulerAngles.z * Mathf.PI / 180) - damageBoxData.particleOffset.y * Mathf.Sin(damageBox.transform.rotation.eulerAngles.z * Mathf.PI / 180), damageBoxData.particleOffset.x * Mathf.Sin(damageBox.transform.rotation.eulerAngles.z * Mathf.PI / 180) + damageBoxData.particleOffset.y * Mathf.Cos(damageBox.transform.rotation.eulerAngles.z * Mathf.PI / 180), 0);

                            damageBoxParticle = Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.effectResourcePath, pos + damageBox.transform.position, damageBox.transform.rotation, null, character != null ? character.Extension.FacingDirection : 1, false, damageBoxData.particleDuration);  
                        }
                    }
                }
                // Must be assigned before Init, because InitOnlyOnce reads it to capture the
                // effect's renderers.
                damageBoxInfo.DamageBoxEffectGameObject = damageBoxParticle;
                damageBox_Warrior.Init(damageBoxData, character, damageBoxInfo);
            }
        }

        /// <summary>
        /// Places a box at a fixed world point. It always faces right and uses the main player as
        /// owner, so that owner's team decides the layer mask.
        /// </summary>
        public static void CreateDamageBox(DamageBoxData damageBoxData, Vector3 position, DamageBoxInfo damageBoxInfo)
        {
            //生成note本体
            GameObject damageBox;
            if (damageBoxData.useExistPrefab)
            {
                damageBox = ResourceManager.Instance.GetObjectFromPool("Prefab/DamageBox/" + damageBoxData.id, true, 1, typeof(DamageBox_Warrior), false);
            }
            else
            {
                damageBox = ResourceManager.Instance.GetObjectFromPool("Prefab/DamageBox/" + damageBoxData.id, true, 1, typeof(DamageBox_Warrior), true);
            }

            if (damageBox != null) {
                // The x offset is never mirrored because facing is fixed at 1.
                damageBox.transform.position = position + new Vector3(1 * damageBoxData.offset.x, damageBoxData.offset.y, damageBoxData.offset.z);
                damageBox.transform.rotation = Quaternion.identity;

                GameObject damageBoxParticle = null;
                //生成粒子效果
                DamageBox_Warrior damageBox_Warrior = damageBox.GetComponent<DamageBox_Warrior>();
                if (damageBoxData.effectResourcePath.Equals("-1"))
                {
                    damageBox_Warrior.hasParticle = false;
                }
                else
                {
                    damageBox_Warrior.hasParticle = true;
                    if (damageBoxData.showEffectOnlyWhenTouchGround)
                    {
                        if (damageBoxInfo.Collider2D != null && damageBoxInfo.Collider2D.gameObject.layer == GROUND_LAYER)
                        {
                            Vector3 pos = new Vector3(damageBoxData.particleOffset.x, damageBoxData.particleOffset.y, 0);
                            damageBoxParticle = Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.effectResourcePath, pos + damageBox.transform.position, Quaternion.identity, null, 1, false, damageBoxData.particleDuration);
                        }
                    } else {
                        Vector3 pos = new Vector3(damageBoxData.particleOffset.x, damageBoxData.particleOffset.y, 0);
                        damageBoxParticle = Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.effectResourcePath, pos + damageBox.transform.position, Quaternion.identity, null, 1, false, damageBoxData.particleDuration);
                    }
                }
                damageBoxInfo.DamageBoxEffectGameObject = damageBoxParticle;
                // The main player becomes the owner, so their animation pause, attack list and
                // AttackOver are affected by this box.
                damageBox_Warrior.Init(damageBoxData, FightSceneManager.Instance.MainPlayer, damageBoxInfo);
            }
        }

        /// <summary>
        /// Called after each successful Damage call with the character that was hit.
        /// </summary>
        public void OnDamage(Character character)
        {
            if (DamageEvent != null)
            {
                // The damaged character is passed as the sender and the event args are null, so
                // handlers must read the target from the sender.
                DamageEvent(character, null);
            }
        }
    }
}
