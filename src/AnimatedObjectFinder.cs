using UnityEngine;

/// <summary>
/// Marks the scene object that carries the pour animation.
/// </summary>
public class AnimatedObjectFinder : MonoBehaviour
{
}
