// Stand-in for the Unity engine's particle systems, animators, gizmos and immediate-mode GUI: they keep their state; nothing is drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
            public bool loop;
        }

        public MainModule main = new MainModule { duration = 1f };

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Does nothing, unlike Unity, which advances or restarts the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public string playing { get; private set; }

        public void Play(string stateName)
        {
            playing = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playing = stateName;
        }

        /// <summary>
        /// The value is not stored, unlike Unity, where it sets an animator parameter that
        /// transitions can read.
        /// </summary>
        public void SetBool(string name, bool value)
        {
        }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }
}
