using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The one-to-three star display of a level.
/// </summary>
public class StarManager : MonoBehaviour
{
    public void SetStars(int starCount)
    {
        throw new NotImplementedException("issue 9");
    }

    public void ResetStars()
    {
        throw new NotImplementedException("issue 9");
    }

    public IEnumerator StarAnimationInGame(int starIndex, Action onComplete)
    {
        throw new NotImplementedException("issue 9");
    }
}
