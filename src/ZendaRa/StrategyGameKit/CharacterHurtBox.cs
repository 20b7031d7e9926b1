/*
 * Settles one hit on the character this hurt box belongs to. It computes the damage, lowers blood,
 * notifies listeners and the target's AI, plays the hit effect and applies the damage box's buff.
 * It then picks a reaction: push, blast-up, death or the damage state. Init must be given the
 * owning Character before Damage runs, because Damage reads character.Extension first. A blast-up
 * returns before the death and damage handling, and a death returns before the damage state.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 角色受伤区域（挂在角色的Collider子物体上），伤害盒子命中后在这里结算伤害
    /// </summary>
    public class CharacterHurtBox : MonoBehaviour, IHurtable
    {
        /// <summary>
        /// 本次被打中的部位（伤害盒子按碰撞体的tag写入）
        /// </summary>
        public CharacterPart hurtPosition;

        /// <summary>
        /// 掉血之后通知，参数是掉血量（正数）
        /// </summary>
        public event EventHandler<ChangeHPEventArgs> ChangeHPEvent;

        private Character character;

        public Character Character
        {
            get { return character; }
        }

        public void Init(Character character)
        {
            this.character = character;
        }

        public void Damage(DamageInfo info)
        {
            Character_Extension target = character.Extension;
            if (target.IsDead)
            {
                // A target that is already dead ignores further hits: no damage, event, effect or
                // state change.
                return;
            }
            DamageBoxData damageBoxData = info.DamageBox.DamageBoxData;
            Character attacker = info.DamageBox.Character;

            // 伤害 = 攻击方攻击力 × 伤害盒子的伤害倍率 × 攻击方的增伤Buff倍率 − 受击方防御力，至少为1
            float attackValue = attacker != null ? attacker.Extension.AttackValue * DamageChangeRate(attacker) : 0f;
            // Example: attack 50 with a 1.2 buff rate gives 60, a damageRate of 1.5 gives 90, and
            // defence 40 leaves 50. With defence 100 the result would be -10, so it is raised to
            // 1. Without an attacker the attack value is 0, so any non-negative defence gives 1.
            float damage = Mathf.Max(1f, attackValue * damageBoxData.damageRate - target.DefenceValue);

            target.SetBlood(target.Blood - damage, true);
            if (ChangeHPEvent != null)
            {
                ChangeHPEvent(this, new ChangeHPEventArgs(damage));
            }
            // Death is judged from Blood after SetBlood, and it decides whether the AI hears
            // Killed or Damaged.
            bool dead = target.Blood <= 0f;

            if (target.AI != null)
            {
                if (dead)
                {
                    target.AI.Killed(info);
                }
                else
                {
                    target.AI.Damaged(info);
                }
            }

            Vector3 source = attacker != null ? attacker.transform.position : info.DamageBox.transform.position;
            // The direction is 1 when the target is at or to the right of the attacker, or of the
            // damage box if there is no attacker. It orients the effect and any push away from the
            // source.
            int direction = transform.position.x >= source.x ? 1 : -1;
            Singleton<ParticleManager>.Instance.PlayEffectWithRotation(damageBoxData.targetEffectResourcePath, target.AimPoint, Quaternion.identity, null, direction);

            // Buffs go only to survivors; an empty id or "-1" means no buff.
            if (!dead && !string.IsNullOrEmpty(damageBoxData.buffId) && !damageBoxData.buffId.Equals("-1"))
            {
                BuffData buffData;
                if (StrategyGameData.Instance.attackDataConfig.buffDataDictionary.TryGetValue(damageBoxData.buffId, out buffData))
                {
                    BuffSystem.GetInstance().AddSingleBuff(new BuffInfo(buffData), attacker != null ? attacker : character, character);
                }
                else
                {
                    Debugx.LogWarning("伤害盒子" + damageBoxData.id + "的Buff不存在: " + damageBoxData.buffId);
                }
            }

            // 基地和霸体不会被击退、击飞；霸体和免疫硬直不进入受击状态
            bool superArmor = target.ContainsBuff(BuffType.Buff_SuperArmor);
            bool immovable = target.IsBase || superArmor;
            // Read before any state change: true when the target is airborne in its blast-up
            // movement.
            bool blastingUp = target.BlastUpMovement != null && character.CurrentMovement == target.BlastUpMovement && !character.Grounded;

            // The push runs even for a target that just died. With a positive time, though, Push
            // checks IsDead before moving, so a dead character does not move.
            if (!immovable && damageBoxData.targetShift > 0f)
            {
                character.PushCharacter(damageBoxData.targetShift, damageBoxData.targetShiftTime, direction);
            }

            if (!immovable && damageBoxData.canBlastUp && target.BlastUpMovement != null)
            {
                // The rise speed is written before BEAT_UP is requested, because the request may
                // switch movements at once. Blast-up takes precedence over both death and the
                // damage state.
                target.BlastUpMovement.BlastVelocityRemain = BlastUpVelocity(target.BlastUpMovement, damageBoxData.blastUpHeigh);
                character.State = CharacterState.BEAT_UP;
                // 击飞中死亡的角色在落地时由击飞移动器回收
                return;
            }

            if (dead)
            {
                if (!blastingUp)
                {
                    character.State = CharacterState.DEAD;
                }
                return;
            }

            // 空中被击飞的角色继续下落，不进入受击状态
            if (blastingUp || superArmor || target.ContainsBuff(BuffType.Buff_AntiStiff) || target.DamageMovement == null)
            {
                return;
            }
            target.DamageMovement.DamageInfo = info;
            DamageMovement_Common damageMovement = target.DamageMovement as DamageMovement_Common;
            // Setting State to DAMAGE while DamageMovement_Common already has control would do
            // nothing, because ApplyState stops when the desired movement is the current one. The
            // hit therefore restarts it through RepeatGainingControl.
            if (damageMovement != null && character.CurrentMovement == damageMovement)
            {
                damageMovement.RepeatGainingControl();
            }
            else
            {
                character.State = CharacterState.DAMAGE;
            }
        }

        /// <summary>
        /// 攻击方身上的增伤Buff（FinalDamageChange系列、首次攻击奖励）给出的伤害倍率；首次攻击奖励用掉一次就移除
        /// </summary>
        private float DamageChangeRate(Character attacker)
        {
            float rate = 1f;
            if (attacker.Extension.BuffList == null)
            {
                return rate;
            }
            bool firstAttackAward = false;
            for (int i = 0; i < attacker.Extension.BuffList.Count; i++)
            {
                BuffData buffData = attacker.Extension.BuffList[i].buffData;
                switch (buffData.buffType)
                {
                    case BuffType.Buff_FinalDamageChange:
                    case BuffType.Buff_FinalDamageChange_Distance:
                    case BuffType.Buff_FinalDamageChange_Time:
                        // Rates multiply: buffs of 1.2 and 1.5 give 1.8.
                        rate *= buffData.value;
                        break;
                    case BuffType.Buff_FirstAttackAward:
                        rate *= buffData.value;
                        firstAttackAward = true;
                        break;
                }
            }
            // The removal waits until the loop ends, so the buff list is not changed while it is
            // being walked.
            if (firstAttackAward)
            {
                BuffSystem.GetInstance().ForceRemoveSingleBuff(BuffType.Buff_FirstAttackAward, attacker);
            }
            return rate;
        }

        /// <summary>
        /// 击飞移动器每帧先把BlastVelocityRemain减去 a = 重力×帧时间×重力倍率，再上移BlastVelocityRemain；
        /// 上升总量 v²/(2a) − v/2 = height，取初速度 v = (a + √(a² + 8a·height)) / 2
        /// </summary>
        private float BlastUpVelocity(BlastUpMovement blastUpMovement, float height)
        {
            BlastUpMovement_Common common = blastUpMovement as BlastUpMovement_Common;
            // A blast-up movement that is not BlastUpMovement_Common uses a gravity scale of 0.1.
            float gravityScale = common != null ? common.GravityScale : 0.1f;
            float deceleration = Mathf.Abs(Physics2D.gravity.y) * Time.deltaTime * gravityScale;
            // Uses only this frame's deltaTime. Example: a = 0.5 and height 3 give v = (0.5 +
            // √12.25) / 2 = 2, and 2²/(2·0.5) − 2/2 = 3. A negative height is clamped to 0, which
            // gives v = a.
            return (deceleration + Mathf.Sqrt(deceleration * deceleration + 8f * deceleration * Mathf.Max(0f, height))) / 2f;
        }
    }
}
