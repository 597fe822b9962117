using System.Collections;
using UnityEngine;

/// <summary>
/// Scrolls its list so that one element is in view.
/// </summary>
public class ScrollRectController : MonoBehaviour
{
    public RectTransform content;
    private const float SNAP_DURATION = 0.3f;

    public IEnumerator SnapToIndexAnim(int index, int count)
    {
        // The elements share the content height evenly, so moving the content up by index rows
        // brings that element to the top of the view.
        Vector3 start = content.localPosition;
        Vector3 target = new Vector3(start.x, content.sizeDelta.y * index / count, start.z);
        for (float time = 0f; time < SNAP_DURATION; time += Time.deltaTime)
        {
            content.localPosition = Vector3.Lerp(start, target, time / SNAP_DURATION);
            yield return null;
        }
        content.localPosition = target;
    }
}
