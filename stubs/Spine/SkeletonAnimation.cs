// Stands in for the Spine animation runtime's Unity side: the SkeletonAnimation component, its data asset, bone helpers and the ragdoll.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Spine.Unity
{
    // A blank placeholder named after the skeleton; its timing is Resources/Spine/<name>.json.
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class MeshGenerator
    {
    }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation, IAnimationStateComponent, ISkeletonComponent
    {
        public const float DefaultDuration = 1f;
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool loop;
        public float timeScale = 1f;
        [SerializeField] string animationName;
        public readonly Skeleton skeleton = new Skeleton();
        public readonly Spine.AnimationState state;
        Dictionary<string, Animation> animations;
        string timingName;

        public event UpdateBonesDelegate UpdateLocal;
        public event UpdateBonesDelegate UpdateWorld;
        public event UpdateBonesDelegate UpdateComplete;

        public SkeletonAnimation()
        {
            state = new Spine.AnimationState(FindAnimation);
        }

        public Spine.AnimationState AnimationState => state;
        public Skeleton Skeleton => skeleton;
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        // A new name starts track 0 at once with the current loop flag; the same name again changes nothing.
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (value == animationName && state.GetCurrent(0) != null) return;
                animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        // Starts the animation named in the prefab, now that the data asset is known.
        void Awake()
        {
            if (!string.IsNullOrEmpty(animationName)) state.SetAnimation(0, animationName, loop);
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }

        // Nothing is posed or drawn; the hooks run in their order.
        public void LateUpdate()
        {
            UpdateLocal?.Invoke(this);
            UpdateWorld?.Invoke(this);
            UpdateComplete?.Invoke(this);
        }

        Animation FindAnimation(string name)
        {
            string source = skeletonDataAsset != null ? skeletonDataAsset.name : null;
            if (animations == null || source != timingName)
            {
                animations = LoadTiming(source);
                timingName = source;
            }
            if (!animations.TryGetValue(name, out var animation))
            {
                animations[name] = animation = new Animation(name, DefaultDuration, new List<Event>());
            }
            return animation;
        }

        // {"<animation>": {"duration": s, "events": {"<event>": s}}}; a skeleton without the file plays defaults.
        static Dictionary<string, Animation> LoadTiming(string skeletonName)
        {
            var result = new Dictionary<string, Animation>();
            var text = string.IsNullOrEmpty(skeletonName) ? null : Resources.Load<TextAsset>("Spine/" + skeletonName);
            if (text == null) return result;
            using (var doc = JsonDocument.Parse(text.text))
            {
                foreach (var a in doc.RootElement.EnumerateObject())
                {
                    float duration = a.Value.TryGetProperty("duration", out var d) ? d.GetSingle() : DefaultDuration;
                    var events = new List<Event>();
                    if (a.Value.TryGetProperty("events", out var list))
                    {
                        foreach (var e in list.EnumerateObject()) events.Add(new Event(new EventData(e.Name), e.Value.GetSingle()));
                    }
                    result[a.Name] = new Animation(a.Name, duration, events);
                }
            }
            return result;
        }
    }

    // Bones keep no pose here: a bone is at its skeleton's origin, unrotated.
    public static class BoneExtensions
    {
        public static Vector3 GetWorldPosition(this Bone bone, Transform skeletonTransform)
        {
            return skeletonTransform.position;
        }

        public static Quaternion GetQuaternion(this Bone bone)
        {
            return Quaternion.identity;
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public string boneName;
    }
}

namespace Spine.Unity.Modules
{
    // The body goes limp: the animation stops, and the fail path pushes a child "bone" that carries a Rigidbody2D.
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public void Apply()
        {
            var animation = GetComponent<SkeletonAnimation>();
            if (animation != null) animation.timeScale = 0f;
            var bone = transform.Find("bone");
            if (bone == null)
            {
                bone = new GameObject("bone").transform;
                bone.SetParent(transform, false);
            }
            var body = Type.GetType("UnityEngine.Rigidbody2D");
            if (body != null && bone.GetComponent(body) == null) bone.gameObject.AddComponent(body);
            Debug.Log("ragdoll " + name);
        }
    }
}
