/*
 * Runtime record that ties a live damage box collider and its effect object to the attack id, the
 * parent projectile, an angle and the bone it follows.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    public class DamageBoxInfo
    {
        // 攻击ID
        public string AttackId;

        //父模块
        public Projectile_Evo ParentProjectile;

        //角度
        public float angle;

        // 伤害框
        public Collider2D Collider2D;

        // 伤害框特效GameObject
        public GameObject DamageBoxEffectGameObject;

        public string FollowBoneName;

        public bool IsLastDamageBox;

        /// <summary>
        /// 完全释放数据
        /// </summary>
        public void Clear()
        {
            AttackId = null;
            ParentProjectile = null;
            Collider2D = null;
            DamageBoxEffectGameObject = null;
            IsLastDamageBox = false;
            FollowBoneName = null;
        }
    }
}
