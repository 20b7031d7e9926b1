/*
 * Pooled wrapper around a ParticleSystem. InitOnce caches the system, its main duration and its
 * loop flag. Each Play overload places and starts the effect. End waits for the duration, stops
 * emission, waits another 0.1 s, and hands the object back to ResourceManager's pool. The two
 * overloads without a duration skip End for looping systems. The overload with a duration always
 * runs End.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class ParticlePoolObject:PoolObject
    {
        private ParticleSystem particle;
        /// <summary>
        /// Set from the main duration in InitOnce, but overwritten by the overload with a duration.
        /// The value then persists across reuses: after a call with 3, later calls to the other
        /// overloads also wait 3 s.
        /// </summary>
        private float  duration;
        private bool notDestroy;
        public override void InitOnce()
        {
            base.InitOnce();
            particle =this.gameObject.GetComponent<ParticleSystem>();
            duration = particle.main.duration;
            // A looping system is treated as never finishing on its own, so the first two Play
            // overloads do not return it to the pool.
            notDestroy = particle.main.loop;
        }
        /// <summary>
        /// 播放特效
        /// </summary>
        public void Play(Vector3 position, Transform parent = null)
        {
            this.transform.SetParent(parent, true);
            this.transform.localScale = Vector3.one;
            this.transform.position = position;
            particle.Play();
            if (!notDestroy)
            {
                StartCoroutine(End());
            }
        }

        public void Play(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            this.gameObject.SetActive(true);
            this.transform.SetParent(parent, true);
            this.transform.localScale = Vector3.one;
            this.transform.position = position;
            this.transform.rotation = rotation;
            particle.Play();
            if (!notDestroy)
            {
                StartCoroutine(End());
            }
        }

        public void Play(Vector3 position, Quaternion rotation, Transform parent = null,float duration=-1)
        {
            this.gameObject.SetActive(true);
            this.transform.SetParent(parent, true);
            this.transform.localScale = Vector3.one;
            this.transform.position = position;
            this.transform.rotation = rotation;
            particle.Play();
            // A negative argument falls back to the clip length: duration 2 waits 2 s, while -1
            // uses particle.main.duration.
            this.duration = duration >= 0 ? duration : particle.main.duration;
            StartCoroutine(End());
        }
        /// <summary>
        /// 特效结束
        /// </summary>
        /// <returns></returns>
        public IEnumerator End()
        {
            // With duration 1.5, emission stops at 1.5 s and the object returns to the pool at
            // about 1.6 s.
            yield return new WaitForSeconds(duration);
            particle.Stop();
            // The 0.1 s pause comes after Stop, before the object goes back to the pool.
            yield return new WaitForSeconds(0.1f);
            ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
        }

    }
}
