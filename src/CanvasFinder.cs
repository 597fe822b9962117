using UnityEngine;

/// <summary>
/// Marks the canvas that dragged items are drawn on.
/// </summary>
public class CanvasFinder : MonoBehaviour
{
}
