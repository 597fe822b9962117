using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprite loop of a cooking item, like LavasAnimator.
/// </summary>
public class CookingSpriteAnimator : MonoBehaviour
{
    public Sprite[] frames;
    public float frameRate = 10f;

    private IEnumerator routine;

    public void StartSpriteAnimation()
    {
        StopSpriteAnimation();
        GetComponent<Image>().enabled = true;
        routine = Animate();
        StartCoroutine(routine);
    }

    public void StopSpriteAnimation()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
        GetComponent<Image>().enabled = false;
    }

    private IEnumerator Animate()
    {
        while (frames != null && frames.Length > 0)
        {
            foreach (Sprite frame in frames)
            {
                GetComponent<Image>().sprite = frame;
                yield return new WaitForSeconds(1f / frameRate);
            }
        }
    }
}
