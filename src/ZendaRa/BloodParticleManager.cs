/*
 * Caches the object's ParticleSystem and a 200-entry ParticleCollisionEvent buffer in Start, and
 * receives Unity's particle collision callback.
 */
using UnityEngine;

namespace ZendaRa
{
    public class BloodParticleManager : MonoBehaviour
    {

        ParticleSystem part;
        ParticleCollisionEvent[] collisionEvents;
        public bool isHead = false;

        // Use this for initialization
        void Start()
        {
            part = gameObject.GetComponent<ParticleSystem>();
            collisionEvents = new ParticleCollisionEvent[200];
        }

        //子弹碰撞触发测试函数
        void OnParticleCollision(GameObject other)
        {
        }
    }
}
