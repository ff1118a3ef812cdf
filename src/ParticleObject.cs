/*
 * Plays the assigned particle system and destroys its GameObject once the system's main duration
 * has passed.
 */
using UnityEngine;

public class ParticleObject : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem Particle;

    public void ShowParticle()
    {
        Particle.Play();
        Destroy(this.gameObject, Particle.main.duration);
    }
}
