/*
 * Shows or hides a particle object in step with Spine animation events. In Start it takes the bone
 * name from the SkeletonUtilityBone on the same object and subscribes to the skeleton's event
 * stream. Events whose names contain the bone name followed by "_show" or "_hide" switch the
 * particle on or off.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 加载此脚本为粒子显隐编写
/// </summary>
public class ParticleShowController : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;
    public GameObject particle;

    // Use this for initialization
    void Start()
    {
        if (skeletonAnimation == null)
        {
            skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        }
        string boneName = this.GetComponent<SkeletonUtilityBone>().boneName;
        skeletonAnimation.state.Event += (trackEntry, e) =>
          {
              // This is a substring test: for bone "arm", an event named "arm_show_1" also
              // matches. The "_show" test runs first.
              if (e.Data.name.Contains(boneName + "_show"))
              {
                  particle.SetActive(true);
              }
              else if (e.Data.name.Contains(boneName + "_hide"))
              {
                  particle.SetActive(false);
              }

          };
    }
}
