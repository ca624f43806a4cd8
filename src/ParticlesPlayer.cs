/*
 * Wraps a ParticleSystem: it loops from Awake on, can stop looping and stop, or can burst a fixed
 * number of particles on demand.
 */
using UnityEngine;

public class ParticlesPlayer : MonoBehaviour
{
	public ParticleSystem particles;

    public void Awake()
    {
        // default bahaviour
        StartContinuousEmission();
    }

    /// <summary>
    /// Emits count particles at once, whether or not the system is looping.
    /// </summary>
    public void ShowParticles(int count = 10)
    {
        particles.Emit(count);
    }

    public void StartContinuousEmission()
    {
        particles.loop = true;
        particles.Play();
    }

    public void StopEmission()
    {
        particles.loop = false;
        particles.Stop();
    }
}
