using UnityEngine;

/// <summary>
/// Plays and stops the particle systems under it.
/// </summary>
public class ParticleAnimator : MonoBehaviour
{
    public void PlayAnim()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
    }

    public void StopAnim()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Stop();
        }
    }
}
