using UnityEngine;

/// <summary>
/// Marks a price text.
/// </summary>
public class PriceInfoText : MonoBehaviour
{
}
