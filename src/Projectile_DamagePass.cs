/*
 * Drives a projectile that passes through the characters it hits. Each character it overlaps is
 * checked once against the attack's team and unit-kind flags, and every accepted hit starts the
 * damage boxes named in projectileData without removing the projectile. Touching the ground layer
 * stops the in-flight rotation done in FixedUpdate. When bombTouchGround is set, that contact also
 * fires the damage boxes again and sends the object back to the pool. Hits are tracked in
 * targetHashSet and TargetDamagedHashSet from the Projectile_Evo base, and this code empties both
 * whenever the object returns to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine;

public class Projectile_DamagePass : Projectile_Evo
{
    /// <summary>
    /// Each entry pairs a renderer with the sorting order it had when
    /// GetAllSpriteRendererAndParticleRenderer ran, so ChangeSortingOrder offsets from that
    /// original value instead of stacking one offset on another.
    /// </summary>
    private SpriteRendererConfig[] spriteRendererConfig;
    private ParticleSystemRendererConfig[] particleSystemRendererConfig;
    
    public Projectile_DamagePass()
    {
    }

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
    }
    
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Ground contact is handled before any character lookup and always returns, so the ground
        // collider never goes through the team filters.
        if (collider.gameObject.layer == groundLayerId)
        {
            touchGround = true;

            if (projectileData.bombTouchGround)
            {
                ReadyLaunchDamageBox(collider);
                // Only an object not already flagged isPooled is handed back to the pool.
                // TargetDamagedHashSet is then cleared by Invoke about two frame durations later,
                // while targetHashSet below is cleared at once.
                if (!isPooled)
                {
                    ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                    Invoke("ClearHashSet", Time.deltaTime * 2);
                }
                    
                targetHashSet.Clear();
            }
            return;
        }
        
        Character target = collider.GetCharacter();
        if(target == null) return;
        if(target.Extension.IsDead) return;

        var id = collider.GetCharacter().Extension.InstanceId;
        // The id is recorded before the filters run, so a character they reject is also ignored
        // for the rest of this flight. A repeat trigger from the same character, even through
        // another of its colliders, stops here.
        if(targetHashSet.Contains(id)) return;
        targetHashSet.Add(id);
        
        // attackTeamType is read as flags. With ToSelf set, only the firing character passes.
        // Without ToAllOpponent, other teams are dropped, and without ToAllTeammate, the firer's
        // own team is dropped. Example: ToAllOpponent alone rejects teammates on the third check
        // and lets opponents through.
        if ((projectileData.attackTeamType & AttackTeamType.ToSelf) != 0 && target != character) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && target.Extension.TeamType != character.Extension.TeamType) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllTeammate) == 0 && target.Extension.TeamType == character.Extension.TeamType) return;

        // A target is dropped when its selfType is Ground, Sky or Building and the matching
        // ToGround, ToSky or ToBuilding flag is clear.
        if ((projectileData.attackTargetType & AttackTargetType.ToGround) == 0 && target.CharacterData.selfType == CharacterType.Ground) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToSky) == 0 && target.CharacterData.selfType == CharacterType.Sky) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToBuilding) == 0 && target.CharacterData.selfType == CharacterType.Building) return;
        
        if (character.Extension.IsLeaderPlayer && target.Extension.IsBase) return;
        
        // Nothing here removes the projectile, which is what lets it fly on and hit further
        // characters.
        ReadyLaunchDamageBox(collider);
    }

    private void ClearHashSet()
    {
        TargetDamagedHashSet.Clear();
    }

    private void GetAllSpriteRendererAndParticleRenderer()
    {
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
    /// A negative sortingFactor puts the renderers one order above the given character. Otherwise
    /// the factor maps linearly onto the ground range: 0.9 gives groundSortingOrderMin and about
    /// 4.1 gives groundSortingOrderMax, and nothing clamps values outside that span. The config
    /// arrays must already be filled by GetAllSpriteRendererAndParticleRenderer.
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
    
    private void ReadyLaunchDamageBox(Collider2D collider)
    {
        var damageBoxNames = projectileData.damageBoxs.Split('|');
        // Splitting damageBoxs on '|' turns "A|B" into two box names. The coroutine runs on the
        // framework instance rather than on this component, so it does not depend on this
        // projectile staying active.
        ZendaRaFramework.Instance.StartCoroutine(LaunchDamageBox(damageBoxNames, AttackDataId, collider));
    }

    private void FixedUpdate()
    {
        if (touchGround == false)
        {
            if (projectileData.rotateType == RotateType.WithVelocity)
            {
                if (hasSpecialEffect)
                {
                    // Subtracting the first child's local z angle makes that child's world
                    // rotation, rather than the root's, match the angle CalculateAngle derives
                    // from the velocity.
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity) - transform.GetChild(0).localRotation.eulerAngles.z;
                }
                else
                {
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity);
                }
            }
            else if (projectileData.rotateType == RotateType.Random)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so rotationSpeed 360 with
                // a 0.02 step turns the projectile 7.2 degrees per step about negative z.
                transform.Rotate(-Vector3.forward * projectileData.rotationSpeed * Time.deltaTime, Space.Self);
            }
        }
    }

    /// <summary>
    /// Waits duration seconds, pools the object unless isPooled, empties both hit sets, and stops
    /// every coroutine this component runs.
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
        public SpriteRenderer SpriteRenderer;
        public int InitSortingOrder;
    }
    
    private class ParticleSystemRendererConfig
    {
        public ParticleSystemRenderer ParticleSystemRenderer;
        public int InitSortingOrder;
    }
}
