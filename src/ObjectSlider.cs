using UnityEngine;

/// <summary>
/// Marks the moving ad strip of the map info popup.
/// </summary>
public class ObjectSlider : MonoBehaviour
{
}
