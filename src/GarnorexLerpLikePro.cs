/*
 * Every overload turns its interpolation into a callback of t from 0 to 1 and hands it to the
 * private Lerp coroutine. Lerp waits out an optional delay, advances by Time.deltaTime, then
 * reports t = 1 and calls onComplete. Only the float overloads take a delay.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that move a value from one end to the other over a duration of scaled time,
/// reporting every frame and ending exactly on the target.
/// </summary>
public static class GarnorexLerpLikePro
{
    public static IEnumerator LerpIEnumerator(float duration, float from, float to, Action<float> onUpdate, Action onComplete = null, float delay = 0)
    {
        return Lerp(duration, delay, t => onUpdate(Mathf.Lerp(from, to, t)), onComplete);
    }

    /// <summary>
    /// Lets a delay follow onUpdate directly, without passing an onComplete.
    /// </summary>
    public static IEnumerator LerpIEnumerator(float duration, float from, float to, Action<float> onUpdate, float delay)
    {
        return LerpIEnumerator(duration, from, to, onUpdate, null, delay);
    }

    public static IEnumerator LerpIEnumerator(float duration, Vector3 from, Vector3 to, Action<Vector3> onUpdate, Action onComplete = null)
    {
        return Lerp(duration, 0, t => onUpdate(Vector3.Lerp(from, to, t)), onComplete);
    }

    public static IEnumerator LerpIEnumerator(float duration, Quaternion from, Vector3 toEulerAngles, Action<Quaternion> onUpdate)
    {
        // The target is given as Euler angles and converted to a rotation once, when this method
        // is called.
        Quaternion to = Quaternion.Euler(toEulerAngles);
        return Lerp(duration, 0, t => onUpdate(Quaternion.Lerp(from, to, t)), null);
    }

    private static IEnumerator Lerp(float duration, float delay, Action<float> onStep, Action onComplete)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // Example: a duration of 1 at 0.4 s per frame reports 0, 0.4 and 0.8, then 1 below. A
        // duration of 0 or less skips the loop and reports only 1.
        for (float passed = 0; passed < duration; passed += Time.deltaTime)
        {
            onStep(passed / duration);
            yield return null;
        }
        // The loop stops before passed reaches duration, so this final report is what lands
        // exactly on the target.
        onStep(1);
        onComplete?.Invoke();
    }
}
