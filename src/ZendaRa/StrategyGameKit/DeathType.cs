/// <summary>
/// How a character dies: the death animation only, a particle effect with the animation, or a
/// ragdoll.
/// </summary>
public enum DeathType
{
    PureAnimation,
    ParticleAndAnimation,
    RagDoll
}
