/*
 * Fires particle effects at random points inside a box in parent's local space. It keeps amount
 * independent countdowns, each reset to a random interval when it reaches zero. Init must run
 * before Update to create and stagger the timers.
 */
using UnityEngine;
using System;

namespace ZendaRa{
    [System.Serializable]
    public class RandomParticleObject{
        /// <summary>
        /// 物体所属的Parent
        /// </summary>
        public Transform parent;
        public string effectType;
        public Vector3 minPosition;
        public Vector3 maxPosition;
        public float minInterval;
        public float maxInterval;
        public int amount;
        /// <summary>
        /// One countdown per emitter slot, in seconds.
        /// </summary>
        private float[] currentTimeArray;

        public void Init(){
            currentTimeArray = new float[amount];
            for (int i = 0; i < amount;i++ ){
                // Random starting times stagger the first bursts.
                currentTimeArray[i] = UnityEngine.Random.Range(minInterval, maxInterval);
            }
        }

        /// <summary>
        /// 每帧更新关卡背景
        /// </summary>
        public void Update(){
            for (int i = 0; i < amount; i++){
                currentTimeArray[i] -= Time.deltaTime;
                if (currentTimeArray[i] <= 0){
                    // The timer is refilled before spawning, so each slot fires at most once per
                    // frame.
                    currentTimeArray[i] = UnityEngine.Random.Range(minInterval, maxInterval);
                    // X and y are uniform within the box, while z always takes minPosition.z.
                    Vector3 rPosition = new Vector3(UnityEngine.Random.Range(minPosition.x, maxPosition.x), UnityEngine.Random.Range(minPosition.y, maxPosition.y), minPosition.z);
                    // TransformPoint turns the local box point into the world position that the
                    // effect is given.
                    Singleton<ParticleManager>.Instance.PlayEffect(effectType, parent.TransformPoint(rPosition), parent,1,false);
                }
            }
        }
    }
}
