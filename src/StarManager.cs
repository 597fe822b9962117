using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The one-to-three star display of a level: each child is one earned star, shown or hidden.
/// </summary>
public class StarManager : MonoBehaviour
{
    private const float STAR_DELAY_SECONDS = 0.5f;

    public void SetStars(int starCount)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < starCount);
        }
    }

    public void ResetStars()
    {
        SetStars(0);
    }

    /// <summary>
    /// Shows the stars up to starIndex (zero-based) one after another.
    /// </summary>
    public IEnumerator StarAnimationInGame(int starIndex, Action onComplete)
    {
        for (int i = 0; i <= starIndex; i++)
        {
            yield return new WaitForSeconds(STAR_DELAY_SECONDS);
            transform.GetChild(i).gameObject.SetActive(true);
        }
        onComplete();
    }
}
