using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scrolls its list so that one element is in view.
/// </summary>
public class ScrollRectController : MonoBehaviour
{
    public IEnumerator SnapToIndexAnim(int index, int count)
    {
        throw new NotImplementedException("issue 10");
    }
}
