/*
 * Advances the attached particle system by real elapsed time each frame, children included and
 * without restarting, so it keeps playing when Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class ParticalIgnoreTimeScale : MonoBehaviour
{
    private double lastTime;
    private ParticleSystem particle;
    private float deltaTime;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        particle.Simulate(deltaTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
