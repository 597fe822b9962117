/*
 * Plays a looping sprite animation on this object's Image, shown while running and hidden when
 * stopped. The coroutine is started and stopped by its string name so StopSpriteAnimation can
 * cancel it, and StartSpriteAnimation stops first so only one loop runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LavasAnimator : MonoBehaviour
{
    Quaternion initialRot;

    public Sprite[] rollFrames;

    public float frameRate;

    private void Awake()
    {
    }
    public void StartSpriteAnimation()
    {
        StopSpriteAnimation();
        GetComponent<Image>().enabled = true;
        StartCoroutine("AnimateRoll");
    }

    public void StopSpriteAnimation()
    {
        StopCoroutine("AnimateRoll");
        GetComponent<Image>().enabled = false;

    }

    public IEnumerator AnimateRoll()
    {
        while (true)
        {
            foreach (var frame in rollFrames)
            {
                GetComponent<Image>().sprite = frame;
                // Realtime waits ignore Time.timeScale; frameRate 10 gives 0.1 s per frame.
                yield return new WaitForSecondsRealtime(1f / frameRate);
            }
        }
    }
    private void SetToInitial()
    {
        GetComponent<Image>().sprite = rollFrames[0];
        GetComponent<Image>().enabled = true;
    }

}
