/*
 * DamageInfo describes one hit: the DamageBox_Warrior that caused it, plus optional causer
 * velocity, projectile data, hit part and bone name. DamageInfoEventArgs carries a DamageInfo
 * through an EventArgs-based event.
 */
using System;
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    public class DamageInfo
    {
        DamageBox_Warrior damageBox;

        public DamageInfo(DamageBox_Warrior damageBox, Vector3 causerVelocity, ProjectileData projectileData)
        {
            this.damageBox = damageBox;
            damageCauserVelocity = causerVelocity;
            ProjectileData = projectileData;
        }

        /// <summary>
        /// Leaves damageCauserVelocity at Vector3.zero and ProjectileData at null.
        /// </summary>
        public DamageInfo(DamageBox_Warrior damageBox)
        {
            this.damageBox = damageBox;
        }

        public DamageBox_Warrior DamageBox
        {
            get { return damageBox; }
        }

        public virtual CharacterPart CharacterPart { get; set; }

        public virtual string BoneName { get; set; }

        public virtual ProjectileData ProjectileData { get; set; }

        public virtual Vector3 damageCauserVelocity { get; set; }
    }

    public class DamageInfoEventArgs : EventArgs
    {
        public DamageInfoEventArgs()
        {
        }

        public DamageInfoEventArgs(DamageInfo damageInfo)
        {
            DamageInfo = damageInfo;
        }

        public DamageInfo DamageInfo { get; protected set; }

        /// <summary>
        /// DamageInfo has a protected setter, so this is the public way to point an existing args
        /// object at a new DamageInfo.
        /// </summary>
        public virtual void UpdateDamageInfoEventArgs(DamageInfo damageInfo)
        {
            DamageInfo = damageInfo;
        }
    }
}
