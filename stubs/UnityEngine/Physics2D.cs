// Stand-in for the Unity engine's 2D physics.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }
}
