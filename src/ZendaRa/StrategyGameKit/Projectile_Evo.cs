/*
 * Flies a pooled 2D projectile from launch back to the pool. CreateProjectile picks the component
 * type from the pass-through type, takes an instance from the pool, places it at the
 * facing-flipped offset and calls Init. Init clears per-flight state, finds the ground collider,
 * restores visuals from an earlier flight and sizes the collider. It then sets the physics
 * velocity and sorting order and starts the timed return. InitOnce caches components and each
 * renderer's prefab sorting order so every launch can offset them, and LaunchDamageBox lets
 * subclasses spawn damage boxes one after another at a hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 抛射物基类：从对象池取出（按穿透类型挂不同的子类），按数据的路径和速度飞行，
    /// 子类在OnTriggerEnter2D里处理碰到地面和角色，飞完 distance/speed 秒后回到对象池
    /// </summary>
    public class Projectile_Evo : PoolObject
    {
        protected ProjectileData projectileData;

        protected Character character;

        protected Character target;

        protected float liveTime;

        protected int groundLayerId;

        protected bool touchGround;

        /// <summary>
        /// True when the prefab has any child; Init then treats the children of the first
        /// grandchild as effect objects to reactivate.
        /// </summary>
        protected bool hasSpecialEffect;

        /// <summary>
        /// Both id sets are emptied in Init and again in ReturnToPool, so no ids carry into the
        /// next flight.
        /// </summary>
        protected HashSet<int> targetHashSet;

        public HashSet<int> TargetDamagedHashSet;

        // 落地后留在地上的图片（0: 10111, 1: 10411），在预制体上配置
        [SerializeField]
        protected Sprite[] sprites;

        protected Collider2D collider2D;

        protected Collider2D groundCollider2D;

        protected Rigidbody2D rigidbody2D;

        /// <summary>
        /// Copied from CharacterLoader in InitOnce; SetSortingOrder maps particleLayerFactor onto
        /// the range from this value to groundSortingOrderMax.
        /// </summary>
        protected float groundSortingOrderMin;

        protected float groundSortingOrderMax;

        public string AttackDataId;

        private Renderer[] renderers;

        /// <summary>
        /// Sorting order each renderer had on the prefab, parallel to renderers by index; each
        /// launch adds its offset to these values, not to the current ones, so reuses do not pile
        /// up offsets.
        /// </summary>
        private int[] rendererInitSortingOrder;

        /// <summary>
        /// First SpriteRenderer found and its prefab sprite, kept so that Init can put the flight
        /// sprite back on each launch.
        /// </summary>
        private SpriteRenderer flightSpriteRenderer;

        private Sprite flightSprite;

        public override void InitOnce()
        {
            base.InitOnce();
            targetHashSet = new HashSet<int>();
            TargetDamagedHashSet = new HashSet<int>();
            rigidbody2D = GetComponent<Rigidbody2D>();
            collider2D = GetComponent<Collider2D>();
            hasSpecialEffect = transform.childCount > 0;
            groundLayerId = DamageBox_Warrior.GROUND_LAYER;
            groundSortingOrderMin = CharacterLoader.Instance.GroundSortingOrderMin;
            groundSortingOrderMax = CharacterLoader.Instance.GroundSortingOrderMax;
            // Passing true includes inactive children, so effects that are hidden now still get
            // the sorting layer and offsets.
            SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
            ParticleSystemRenderer[] particleSystemRenderers = GetComponentsInChildren<ParticleSystemRenderer>(true);
            // Sprite renderers fill the front of one array and particle renderers follow them.
            renderers = new Renderer[spriteRenderers.Length + particleSystemRenderers.Length];
            rendererInitSortingOrder = new int[renderers.Length];
            spriteRenderers.CopyTo(renderers, 0);
            particleSystemRenderers.CopyTo(renderers, spriteRenderers.Length);
            for (int i = 0; i < renderers.Length; i++)
            {
                // Moving every renderer to the Character layer makes their orders comparable with
                // the orders of characters.
                renderers[i].sortingLayerName = "Character";
                rendererInitSortingOrder[i] = renderers[i].sortingOrder;
            }
            if (spriteRenderers.Length > 0)
            {
                flightSpriteRenderer = spriteRenderers[0];
                flightSprite = flightSpriteRenderer.sprite;
            }
        }

        /// <summary>
        /// 从对象池取出抛射物并发射。起点 = startPosition + projectileOffset（x随朝向翻转）
        /// </summary>
        public static GameObject CreateProjectile(ProjectileData data, Character parent, Vector3 startPosition, Vector2 direction, Character target, Vector3 targetPosition, string attackDataId)
        {
            System.Type type;
            // DamagePass and NoDamagePass get their own subclasses, and any other value gets
            // Projectile_SingleDamage; the type is passed to the pool, which attaches it.
            switch (data.passThroughType)
            {
                case PassThroughType.DamagePass:
                    type = typeof(Projectile_DamagePass);
                    break;
                case PassThroughType.NoDamagePass:
                    type = typeof(Projectile_NoDamagePass);
                    break;
                default:
                    type = typeof(Projectile_SingleDamage);
                    break;
            }
            GameObject projectile = ResourceManager.Instance.GetObjectFromPool(data.resourcePath, false, 1, type, false);
            if (projectile == null)
            {
                // Null when the pool yields no object, so callers must check the result.
                return null;
            }
            // Facing becomes -1 or 1, with 0 counting as 1; only the offset's x flips, so offset
            // (0.5, 1, 0) facing left gives start + (-0.5, 1, 0).
            int facing = parent.Extension.FacingDirection < 0 ? -1 : 1;
            projectile.transform.position = startPosition + new Vector3(data.projectileOffset.x * facing, data.projectileOffset.y, data.projectileOffset.z);
            projectile.transform.rotation = Quaternion.identity;
            // Activated before Init because Init starts the return coroutine, which Unity will not
            // start on an inactive object.
            projectile.SetActive(true);
            projectile.GetComponent<Projectile_Evo>().Init(data, parent, target, targetPosition, attackDataId);
            Singleton<ParticleManager>.Instance.PlayEffectWithRotation(data.launchEffectName, projectile.transform.position, Quaternion.identity, null, facing);
            AudioManager.Instance.PlayTone(data.toneId);
            return projectile;
        }

        public virtual void Init(ProjectileData projectileData, Character parent, Character target, Vector3 targetPosition, string attackDataId)
        {
            this.projectileData = projectileData;
            character = parent;
            this.target = target;
            AttackDataId = attackDataId;
            liveTime = 0f;
            touchGround = false;
            targetHashSet.Clear();
            TargetDamagedHashSet.Clear();

            // Looked up on every launch; if the BGRoot-tagged object, its Collider transform or
            // Ground is missing, groundCollider2D stays null.
            GameObject bgRoot = GameObject.FindWithTag("BGRoot");
            Transform colliderRoot = bgRoot != null ? bgRoot.transform.FindDeepChild("Collider") : null;
            Transform ground = colliderRoot != null ? colliderRoot.Find("Ground") : null;
            groundCollider2D = ground != null ? ground.GetComponent<Collider2D>() : null;

            // 上次落地留下时隐藏的特效和换掉的图片复原
            if (hasSpecialEffect && transform.GetChild(0).childCount > 0)
            {
                Transform effects = transform.GetChild(0).GetChild(0);
                for (int i = 0; i < effects.childCount; i++)
                {
                    effects.GetChild(i).gameObject.SetActive(true);
                }
            }
            if (flightSpriteRenderer != null)
            {
                flightSpriteRenderer.sprite = flightSprite;
            }

            // The collider is resized only when its shape matches boxType, otherwise the prefab
            // size stays. Square sets the box size; Circle takes half of projectileBoxSize.x as
            // radius, so an x of 0.6 gives a radius of 0.3.
            BoxCollider2D boxCollider2D = collider2D as BoxCollider2D;
            if (boxCollider2D != null && projectileData.boxType == BoxType.Square)
            {
                boxCollider2D.size = projectileData.projectileBoxSize;
            }
            CircleCollider2D circleCollider2D = collider2D as CircleCollider2D;
            if (circleCollider2D != null && projectileData.boxType == BoxType.Circle)
            {
                circleCollider2D.radius = projectileData.projectileBoxSize.x / 2;
            }
            if (collider2D != null)
            {
                collider2D.isTrigger = true;
                collider2D.enabled = true;
            }

            // StartVelocity reads transform.position, which CreateProjectile has already set, so
            // this has to come after placement.
            Vector2 velocity = StartVelocity(parent, targetPosition);
            rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            rigidbody2D.gravityScale = projectileData.gravityScale;
            rigidbody2D.velocity = velocity;
            // The body and the transform both turn to the velocity angle; for example, a velocity
            // of (-3, 3) gives 135 degrees.
            rigidbody2D.rotation = CalculateAngle(velocity);
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rigidbody2D.rotation));

            SetSortingOrder(parent);

            // Cancels a return timer or damage-box sequence left by an earlier flight of this
            // pooled object, so an old timer cannot send the new flight back early.
            StopAllCoroutines();
            // For example, distance 10 at speed 5 returns the object after 2 s; with a speed of 0
            // or less, no return is scheduled here.
            if (projectileData.speed > 0f)
            {
                StartCoroutine(ReturnToPool(projectileData.distance / projectileData.speed));
            }
        }

        /// <summary>
        /// 初速度：无目标时按 degree 仰角、speed 沿朝向飞出；直线瞄准沿起点到目标点的方向；
        /// 抛物线瞄准用 ChangeSpeedAndDegree 求出能落到目标点的仰角和速度
        /// </summary>
        private Vector2 StartVelocity(Character parent, Vector3 targetPosition)
        {
            Vector3 start = transform.position;
            int facing = parent.Extension.FacingDirection < 0 ? -1 : 1;
            // A target within 0.01 in x of the start counts as no target and falls through to the
            // fixed-degree launch.
            bool aimed = Mathf.Abs(targetPosition.x - start.x) > 0.01f;
            float radian;
            switch (projectileData.pathType)
            {
                case PathType.StraightLine_AimTarget:
                    if (aimed)
                    {
                        // The degree is read back from the data after this call; this branch
                        // applies no facing factor, so the angle alone sets the x direction.
                        projectileData.ChangeDegreeAndRotation(start, targetPosition);
                        radian = projectileData.degree * Mathf.PI / 180f;
                        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian)) * projectileData.speed;
                    }
                    break;
                case PathType.Parabola_AimTarget:
                    if (aimed)
                    {
                        projectileData.ChangeSpeedAndDegree(start, targetPosition);
                        // The parabola uses the absolute degree and takes the x sign from the
                        // target's side rather than from the character's facing.
                        facing = targetPosition.x > start.x ? 1 : -1;
                        radian = Mathf.Abs(projectileData.degree) * Mathf.PI / 180f;
                        return new Vector2(facing * Mathf.Cos(radian), Mathf.Sin(radian)) * projectileData.speed;
                    }
                    break;
            }
            // For example, degree 30, speed 10 and facing -1 give about (-8.66, 5).
            radian = projectileData.degree * Mathf.PI / 180f;
            return new Vector2(facing * Mathf.Cos(radian), Mathf.Sin(radian)) * projectileData.speed;
        }

        /// <summary>
        /// 排序：系数小于0时在发射者之上，否则 0.9~4.1 对应地面排序范围
        /// </summary>
        private void SetSortingOrder(Character parent)
        {
            int addValue;
            // A negative factor puts the projectile one above the parent. Otherwise 0.9 to 4.1
            // maps linearly onto the ground range: min 0, max 320 and factor 2.5 give (1.6 / 3.2)
            // * 320 = 160. Factors outside that span extrapolate, and the int cast truncates
            // toward zero.
            if (projectileData.particleLayerFactor < 0)
            {
                addValue = parent.SortingOrder + 1;
            }
            else
            {
                addValue = (int)(groundSortingOrderMin + (projectileData.particleLayerFactor - 0.9f) / (4.1f - 0.9f) * (groundSortingOrderMax - groundSortingOrderMin));
            }
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder = rendererInitSortingOrder[i] + addValue;
            }
        }

        private IEnumerator ReturnToPool(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            // Skips the return if the object is already pooled; the id sets are cleared in either
            // case.
            if (!isPooled)
            {
                ResourceManager.Instance.ReturnObjectToPool(gameObject);
            }
            targetHashSet.Clear();
            TargetDamagedHashSet.Clear();
        }

        /// <summary>
        /// 速度方向的角度（度），用于让抛射物随速度转向
        /// </summary>
        protected float CalculateAngle(Vector2 velocity)
        {
            // Atan2 gives -180 to 180 degrees; for example, (0, -1) gives -90.
            return Mathf.Atan2(velocity.y, velocity.x) * 180f / Mathf.PI;
        }

        /// <summary>
        /// 在抛射物所在位置依次放出伤害盒子（各自等待 delayTime），最后一个标记为攻击的最后一个盒子
        /// </summary>
        protected IEnumerator LaunchDamageBox(string[] damageBoxIds, string attackDataId, Collider2D hitCollider)
        {
            // The owner is read once, before any delay.
            Character owner = character;
            for (int i = 0; i < damageBoxIds.Length; i++)
            {
                DamageBoxData damageBoxData;
                // Unknown ids are skipped, but the last-box flag still compares against the full
                // array, so if the final id is unknown, no created box is flagged as last.
                if (!StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary.TryGetValue(damageBoxIds[i], out damageBoxData))
                {
                    continue;
                }
                // Delays add up, because each box waits its own delay after the one before it:
                // delays of 0.1 and 0.2 fire the boxes at 0.1 s and 0.3 s.
                if (damageBoxData.delayTime > 0f)
                {
                    yield return Yielders.GetWaitForSeconds(damageBoxData.delayTime);
                }
                DamageBoxInfo damageBoxInfo = new DamageBoxInfo();
                damageBoxInfo.AttackId = attackDataId;
                damageBoxInfo.ParentProjectile = this;
                damageBoxInfo.Collider2D = hitCollider;
                damageBoxInfo.IsLastDamageBox = i == damageBoxIds.Length - 1;
                DamageBox_Warrior.CreateDamageBox(damageBoxData, owner, damageBoxInfo);
            }
        }
    }
}
