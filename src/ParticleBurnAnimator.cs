using UnityEngine;

/// <summary>
/// The smoke of a burned item: played on the burn, stopped when the item is reused.
/// </summary>
public class ParticleBurnAnimator : MonoBehaviour
{
    public void StartJob()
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
