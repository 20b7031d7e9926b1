/*
 * Spawns particle prefabs loaded from Resources under Particle/Prefab/. With notDestroy set, it
 * instantiates a fresh copy, parents and positions it, and plays it directly. Otherwise it takes
 * an instance from ResourceManager's pool, whose ParticlePoolObject plays it and later returns it
 * to the pool. Both paths then set the X scale to direction for mirroring. Access goes through
 * Singleton.
 */
using UnityEngine;

namespace ZendaRa
{
    public class ParticleManager
    {
        public static ParticleManager Instance { get { return Singleton<ParticleManager>.Instance; } }

        private string  particleRootPath = "Particle/Prefab/";
        public ParticleManager()
        {

        }
        /// <summary>
        /// direction ends up as the X scale: 1 keeps the effect as authored, and -1 mirrors it
        /// horizontally.
        /// </summary>
        public GameObject PlayEffect(string particleName, Vector3 position, Transform parent=null,int direction =1, bool notDestroy=false)
        {
            GameObject particle = null;
            string relativePath = particleRootPath + particleName;
            if(notDestroy)
            {
                particle =Resources.Load<GameObject>(relativePath);
                  particle =GameObject.Instantiate(particle);
                // Passing true keeps the world position while reparenting, and a null parent
                // leaves the object at the scene root. The position is then set in world space.
                particle.transform.SetParent(parent, true);
                particle.transform.localScale = Vector3.one;
                particle.transform.position = position;       
               particle.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                // The pooled object must carry ParticlePoolObject. Its Play positions the object
                // and, unless the system loops, schedules its return to the pool.
                particle =   ResourceManager.Instance.GetObjectFromPool(relativePath,true,2,typeof(ParticlePoolObject),false);
                particle.GetComponent<ParticlePoolObject>().Play(position, parent);
            }
            if (particle != null)
            {
                // This overrides the Vector3.one scale set earlier, so direction always decides
                // the final scale, e.g. (-1,1,1).
                particle.transform.localScale = new Vector3(direction, 1, 1);
            }
            return particle;
        }

        public GameObject PlayEffectWithRotation(string particleName, Vector3 position, Quaternion rotation, Transform parent = null, int direction = 1, bool notDestroy = false,float duration=-1)
        {
            GameObject particle = null;
            // An empty name or "-1" means no effect: the method returns null and loads nothing.
            if (particleName.Equals(string.Empty) || particleName.Equals("-1"))
            {
                return null;
            }
            string relativePath = particleRootPath + particleName;
            if (notDestroy)
            {
                particle = Resources.Load<GameObject>(relativePath);
                particle = GameObject.Instantiate(particle);
                particle.transform.SetParent(parent, true);
                particle.transform.localScale = Vector3.one;
                particle.transform.position = position;
                particle.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                particle = ResourceManager.Instance.GetObjectFromPool(relativePath, true, 2, typeof(ParticlePoolObject), false);
                // This overload always schedules the return to the pool, even for looping systems.
                // A duration of -1 means the system's own main duration.
                particle.GetComponent<ParticlePoolObject>().Play(position, rotation, parent,duration);
            }
            if (particle != null)
            {
                particle.transform.localScale = new Vector3(direction, 1, 1);
            }
            return particle;
        }

    }
}
