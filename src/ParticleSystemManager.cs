/*
 * Plays every particle system in DieParticleSystems when PlayDieParticleSystems is called.
 */
using UnityEngine;

public class ParticleSystemManager : MonoBehaviour
{
    [Header("Die Particle Systems")]
    public ParticleSystem[] DieParticleSystems;

    public void PlayDieParticleSystems()
    {
        foreach (ParticleSystem ps in DieParticleSystems)
        {
            ps.Play();
        }
    }
}
