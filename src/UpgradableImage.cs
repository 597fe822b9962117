using UnityEngine;

/// <summary>
/// Marks the image of an item that the upgrade menu shows.
/// </summary>
public class UpgradableImage : MonoBehaviour
{
}
