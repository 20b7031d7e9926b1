/*
 * Drives a projectile that deals no damage on contact. Hitting a character only records its id,
 * and damage comes solely from Update, which fires the damage boxes named in projectileData once
 * the projectile drops below a landing height. That height is the target's BlastUp_baseY while the
 * target is in its blast-up movement, and the fixed groundY in every other case. After firing, the
 * object goes back to the pool and both hit sets are cleared. FixedUpdate turns the projectile
 * while touchGround is false.
 */
using System.Collections;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine;

public class Projectile_NoDamagePass : Projectile_Evo
{
    private SpriteRendererConfig[] spriteRendererConfig;
    private ParticleSystemRendererConfig[] particleSystemRendererConfig;
    /// <summary>
    /// This is the world y below which a projectile counts as landed when there is no target, or
    /// when the target is not in its blast-up movement.
    /// </summary>
    private float groundY = -1.9f;
    
    public override void Init(ProjectileData projectileData, Character parent, Character target, Vector3 targetPosition, string attackDataId)
    {
        base.Init(projectileData, parent, target, targetPosition, attackDataId);
    }

    private void HideAllParticle()
    {
        for (int i = 0; i < transform.GetChild(0).GetChild(0).childCount; i++)
        {
            transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
        }
    }

    private void ShowAllParticle()
    {
        for (int i = 0; i < transform.GetChild(0).GetChild(0).childCount; i++)
        {
            transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(true);
        }
    }
    void Update()
    {
        liveTime += Time.deltaTime;
        // The three branches differ only in the landing line. A target in BlastUpMovement uses its
        // BlastUp_baseY, and any other target, or no target at all, uses groundY.
        if (target != null)
        {
            if (target.CurrentMovement == target.Extension.BlastUpMovement)
            {
                // Requiring liveTime above 0.2 stops a projectile launched under the line from
                // firing at once. Example: spawned at y -2.0 with no target, it is already below
                // groundY -1.9 but still waits until liveTime passes 0.2.
                if (transform.position.y < target.Extension.BlastUp_baseY && liveTime > 0.2f)
                {
                    var damageBoxNames = projectileData.damageBoxs.Split('|');
                    // The base's groundCollider2D is the collider handed to LaunchDamageBox, since
                    // no character contact starts this path.
                    ZendaRaFramework.Instance.StartCoroutine(LaunchDamageBox(damageBoxNames, AttackDataId, groundCollider2D));
                    ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                    // Clearing both sets lets the reused pooled instance hit the same characters
                    // again.
                    targetHashSet.Clear();
                    TargetDamagedHashSet.Clear();
                }
            }
            else
            {
                if (transform.position.y < groundY && liveTime > 0.2f)
                {
                    var damageBoxNames = projectileData.damageBoxs.Split('|');
                    ZendaRaFramework.Instance.StartCoroutine(LaunchDamageBox(damageBoxNames, AttackDataId, groundCollider2D));
                    ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                    targetHashSet.Clear();
                    TargetDamagedHashSet.Clear();
                }
            }
        }
        else
        {
            if (transform.position.y < groundY && liveTime > 0.2f)
            {
                var damageBoxNames = projectileData.damageBoxs.Split('|');
                ZendaRaFramework.Instance.StartCoroutine(LaunchDamageBox(damageBoxNames, AttackDataId, groundCollider2D));
                ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                targetHashSet.Clear();
                TargetDamagedHashSet.Clear();
            }
        }
    }
    
    void OnTriggerEnter2D(Collider2D collider)
    {
        // These are the same team and unit-kind checks the damaging projectiles use, but every
        // path just returns. The only lasting effect is adding the character's id to
        // targetHashSet, so each character is recorded once per flight.
        Character target = collider.GetCharacter();
        if(target == null) return;
        if(target.Extension.IsDead) return;

        var id = collider.GetCharacter().Extension.InstanceId;
        if(targetHashSet.Contains(id)) return;
        targetHashSet.Add(id);
        
        // Flag checks: ToSelf limits hits to the firer. A missing ToAllOpponent drops other teams,
        // and a missing ToAllTeammate drops the firer's own team.
        if ((projectileData.attackTeamType & AttackTeamType.ToSelf) != 0 && target != character) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && target.Extension.TeamType != character.Extension.TeamType) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllTeammate) == 0 && target.Extension.TeamType == character.Extension.TeamType) return;
        
        if ((projectileData.attackTargetType & AttackTargetType.ToGround) == 0 && target.CharacterData.selfType == CharacterType.Ground) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToSky) == 0 && target.CharacterData.selfType == CharacterType.Sky) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToBuilding) == 0 && target.CharacterData.selfType == CharacterType.Building) return;
        
        if (character.Extension.IsLeaderPlayer && target.Extension.IsBase) return;
    }

    private void ClearHashSet()
    {
        TargetDamagedHashSet.Clear();
    }

    private void GetAllSpriteRendererAndParticleRenderer()
    {
        // Captures every child sprite and particle renderer with its current sortingOrder. This
        // must run before the sorting-layer or sorting-order methods, whose arrays are otherwise
        // null.
        var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        spriteRendererConfig = new SpriteRendererConfig[spriteRenderers.Length];
        var particleSystemRenderers = GetComponentsInChildren<ParticleSystemRenderer>();
        particleSystemRendererConfig = new ParticleSystemRendererConfig[particleSystemRenderers.Length];

        for (int i = 0; i < spriteRendererConfig.Length; i++)
        {
            spriteRendererConfig[i] = new SpriteRendererConfig();
            spriteRendererConfig[i].SpriteRenderer = spriteRenderers[i];
            spriteRendererConfig[i].InitSortingOrder = spriteRenderers[i].sortingOrder;
        }

        for (int i = 0; i < particleSystemRendererConfig.Length; i++)
        {
            particleSystemRendererConfig[i] = new ParticleSystemRendererConfig();
            particleSystemRendererConfig[i].ParticleSystemRenderer = particleSystemRenderers[i];
            particleSystemRendererConfig[i].InitSortingOrder = particleSystemRenderers[i].sortingOrder;
        }
    }

    private void SetAllSpriteRendererAndParticleRendererSortingLayer()
    {
        for (int i = 0; i < spriteRendererConfig.Length; i++)
        {
            spriteRendererConfig[i].SpriteRenderer.sortingLayerName = "Character";
        }
        
        for (int i = 0; i < particleSystemRendererConfig.Length; i++)
        {
            particleSystemRendererConfig[i].ParticleSystemRenderer.sortingLayerName = "Character";
        }
    }
    
    /// <summary>
    /// A negative factor gives one order above the character. Otherwise, for example, factor 2.5
    /// with groundSortingOrderMin 0 and groundSortingOrderMax 32 gives (1.6 / 3.2) * 32 = 16, which
    /// is added to each renderer's captured order.
    /// </summary>
    private void ChangeSortingOrder(Character character, float sortingFactor)
    {
        int addValue;
        if (sortingFactor < 0)
        {
            addValue = character.SortingOrder + 1;
        }
        else
        {
            addValue = (int)(groundSortingOrderMin + ((sortingFactor - 0.9f) / (4.1f - 0.9f) * (groundSortingOrderMax - groundSortingOrderMin)));
        }
        
        for (int i = 0; i < spriteRendererConfig.Length; i++)
        {
            spriteRendererConfig[i].SpriteRenderer.sortingOrder = spriteRendererConfig[i].InitSortingOrder + addValue;
        }
        
        for (int i = 0; i < particleSystemRendererConfig.Length; i++)
        {
            particleSystemRendererConfig[i].ParticleSystemRenderer.sortingOrder = particleSystemRendererConfig[i].InitSortingOrder + addValue;
        }
    }

    
    private void FixedUpdate()
    {
        if (touchGround == false)
        {
            if (projectileData.rotateType == RotateType.WithVelocity)
            {
                if (hasSpecialEffect)
                {
                    // Removing the first child's local z angle lets that child, not the root, face
                    // along the velocity.
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity) - transform.GetChild(0).localRotation.eulerAngles.z;
                }
                else
                {
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity);
                }
            }
            else if (projectileData.rotateType == RotateType.Random)
            {
                // Because Time.deltaTime is the fixed step here, the spin rate is rotationSpeed
                // degrees per second about negative z.
                transform.Rotate(-Vector3.forward * projectileData.rotationSpeed * Time.deltaTime, Space.Self);
            }
        }
    }

    /// <summary>
    /// After duration seconds, returns the object to the pool unless isPooled, clears both hit
    /// sets, and stops this component's coroutines.
    /// </summary>
    private IEnumerator Remove(float duration)
    {
        yield return Yielders.GetWaitForSeconds(duration);
        if (isPooled == false)
        {
            ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
        }
        targetHashSet.Clear();
        TargetDamagedHashSet.Clear();
        StopAllCoroutines();
    }
    
    private class SpriteRendererConfig
    {
        /// <summary>
        /// The original order kept here is the base to which ChangeSortingOrder adds its offset.
        /// </summary>
        public SpriteRenderer SpriteRenderer;
        public int InitSortingOrder;
    }
    
    private class ParticleSystemRendererConfig
    {
        public ParticleSystemRenderer ParticleSystemRenderer;
        public int InitSortingOrder;
    }
}
