/*
 * Spawns a copy of an effect prefab under this object at a world position, plays the particle
 * systems on its active objects, and destroys the copy two seconds after that. Both public calls
 * start the same coroutine, and only CreateTheAnimation can wait the half-second build-up first.
 * Other code reaches it through Instance.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the shared particle effects at a world position.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance;

    public GameObject StarShineParticle;
    public ParticleSystem ConfettiParticle;

    // The menu effects wait until the screen they shine on has opened.
    private const float BUILD_UP_DELAY = 0.5f;
    private const float EFFECT_LIFETIME = 2f;

    private void Awake()
    {
        // The last instance to wake wins, and nothing clears it.
        Instance = this;
    }

    public void CreateTheAnimation(GameObject particle, Vector3 position, bool buildUpDelay)
    {
        StartCoroutine(PlayEffect(particle, position, buildUpDelay ? BUILD_UP_DELAY : 0f));
    }

    public void CreateInGameAnimation(GameObject particle, Vector3 position)
    {
        StartCoroutine(PlayEffect(particle, position, 0f));
    }

    private IEnumerator PlayEffect(GameObject particle, Vector3 position, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        GameObject effect = Instantiate(particle, transform);
        effect.transform.position = position;
        foreach (ParticleSystem system in effect.GetComponentsInChildren<ParticleSystem>())
        {
            system.Play();
        }
        // This is timed from the start of play, after any delay.
        yield return new WaitForSeconds(EFFECT_LIFETIME);
        Destroy(effect);
    }
}
