using UnityEngine;

/// <summary>
/// Marks an upgrade figure text.
/// </summary>
public class UpgradeInfoText : MonoBehaviour
{
}
