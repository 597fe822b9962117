using UnityEngine;

/// <summary>
/// One bar of the map info popup's star chart.
/// </summary>
public class StarBar : MonoBehaviour
{
}
