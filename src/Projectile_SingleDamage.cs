/*
 * Drives a single-hit projectile. The first character that passes the team and unit-kind filters
 * receives the damage boxes named in projectileData, and the projectile then goes back to the pool
 * with both hit sets cleared. On the ground layer it stops its flight rotation and, when
 * bombTouchGround is set, explodes through the same launch path. When groundRemain is set, it
 * stays where it landed as a static sprite with its collider off. LaunchDamageBoxOrProjectile is
 * the one place that launches, pools and clears, and both the ground and character paths use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine;

public class Projectile_SingleDamage : Projectile_Evo
{
    private SpriteRendererConfig[] spriteRendererConfig;
    private ParticleSystemRendererConfig[] particleSystemRendererConfig;
    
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
        if (collider.gameObject.layer == groundLayerId)
        {
            // Setting touchGround here halts the rotation in FixedUpdate for the rest of this
            // flight.
            touchGround = true;

            if (projectileData.bombTouchGround)
            {
                LaunchDamageBoxOrProjectile(collider);
                if (!isPooled)
                {
                    ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                    Invoke("ClearHashSet", Time.deltaTime * 2);
                }
                    
                targetHashSet.Clear();
            }

            // groundRemain is checked separately from bombTouchGround, so both branches can run on
            // the same contact.
            if (projectileData.groundRemain)
            {
                // A static body stops physics motion, and disabling collider2D below keeps the
                // resting projectile from raising further triggers.
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                // Only the two listed projectile ids get a replacement sprite, from index 0 or 1
                // of sprites, set on the first SpriteRenderer found in the hierarchy. Other ids
                // keep their current sprite.
                switch (projectileData.id)
                {
                    case "10111":
                        GetComponentInChildren<SpriteRenderer>().sprite = sprites[0];
                        break;
                    case "10411":
                        GetComponentInChildren<SpriteRenderer>().sprite = sprites[1];
                        break;
                }
                HideAllParticle();
                collider2D.enabled = false;
            }
            return;
        }
        
        Character target = collider.GetCharacter();
        if(target == null) return;
        if(target.Extension.IsDead) return;

        var id = collider.GetCharacter().Extension.InstanceId;
        // The id is stored before filtering, so a character that fails the filters is not checked
        // again during this flight.
        if(targetHashSet.Contains(id)) return;
        targetHashSet.Add(id);
        
        // attackTeamType flags: ToSelf accepts only the firer. Without ToAllOpponent, other teams
        // fail, and without ToAllTeammate, the firer's team fails.
        if ((projectileData.attackTeamType & AttackTeamType.ToSelf) != 0 && target != character) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllOpponent) == 0 && target.Extension.TeamType != character.Extension.TeamType) return;
        if ((projectileData.attackTeamType & AttackTeamType.ToAllTeammate) == 0 && target.Extension.TeamType == character.Extension.TeamType) return;

        // Each unit kind is accepted only when its matching attackTargetType flag is set.
        if ((projectileData.attackTargetType & AttackTargetType.ToGround) == 0 && target.CharacterData.selfType == CharacterType.Ground) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToSky) == 0 && target.CharacterData.selfType == CharacterType.Sky) return;
        if ((projectileData.attackTargetType & AttackTargetType.ToBuilding) == 0 && target.CharacterData.selfType == CharacterType.Building) return;
        
        if (character.Extension.IsLeaderPlayer && target.Extension.IsBase) return;
        
        // Launching also returns the projectile to the pool unless isPooled and clears both hit
        // sets, which is what limits it to a single hit.
        LaunchDamageBoxOrProjectile(collider);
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
    /// A negative factor places the renderers one above the character. Otherwise 0.9 maps to
    /// groundSortingOrderMin and about 4.1 to groundSortingOrderMax, unclamped. The result is added
    /// to each captured InitSortingOrder.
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
    
    private void LaunchDamageBoxOrProjectile(Collider2D collider)
    {
        // A damageBoxs value such as "A|B" yields two box names to launch.
        var damageBoxNames = projectileData.damageBoxs.Split('|');
        
        // The framework instance hosts the coroutine, so it keeps running independently of this
        // projectile's own coroutines.
        ZendaRaFramework.Instance.StartCoroutine(LaunchDamageBox(damageBoxNames, AttackDataId, collider));
        
        if (!isPooled)
        {
            ZendaRa.ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
        }

        // Both sets are emptied so a reused pooled instance starts with no recorded hits.
        targetHashSet.Clear();
        TargetDamagedHashSet.Clear();
    }
    
    private void FixedUpdate()
    {
        if (touchGround == false)
        {
            if (projectileData.rotateType == RotateType.WithVelocity)
            {
                if (hasSpecialEffect)
                {
                    // Subtracting the first child's local z angle aligns that child's world
                    // rotation with the velocity-derived angle.
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity) - transform.GetChild(0).localRotation.eulerAngles.z;
                }
                else
                {
                    rigidbody2D.rotation = CalculateAngle(rigidbody2D.velocity);
                }
            }
            else if (projectileData.rotateType == RotateType.Random)
            {
                // Time.deltaTime here is the fixed step, giving rotationSpeed degrees per second
                // of spin about negative z.
                transform.Rotate(-Vector3.forward * projectileData.rotationSpeed * Time.deltaTime, Space.Self);
            }
        }
    }

    /// <summary>
    /// After the wait, pools the object unless isPooled, empties both hit sets, and stops this
    /// component's coroutines.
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
