/*
 * Serializable definition of one damage box. It covers the box's shape, size and offset, which
 * targets and teams it hits and how many, and its effect resource paths with their delays and
 * durations. It also gives the shift applied to the parent and to hit targets, an optional
 * blast-up with its height, screen shake amplitude and time, and the ids of a buff and a tone.
 */
using UnityEngine;
using System;
namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class DamageBoxData
    {
        public string id;
        public float damageRate; // 免伤率

        public AttackTargetType attackTargetType;
        public AttackTeamType attackTeamType;
        public AttackCountType attackCountType;
        public BoxType boxType; // 盒子形状
        public Vector3 offset;
        public Vector2 boxSize;

        public string effectResourcePath; //效果的资源路径
        public bool showEffectOnlyWhenTouchGround;

        public OffsetType particleOffsetType;
        public Vector2 particleOffset;

        public float effectDelayTime; //效果延迟时间
        public float delayTime; // 延迟时间
        public float duration;
        public float particleLayerFactor;

        public float parentShiftTime;
        public float parentShiftDelay;
        public float parentShift;

        public bool canBlastUp;
        public float blastUpHeigh;
        public float targetShiftTime;
        public float targetShift;
        public float targetHoldDuration;

        public string targetEffectResourcePath;

        public string buffId;
        public string toneId;
        
        public float shockScreenAmplitude;
        public float shockScreenTime;
        
        public bool isPauseOnce;
        
        public float particleDuration;
        
        public bool useExistPrefab;
    }
}
