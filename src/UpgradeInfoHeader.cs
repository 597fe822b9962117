using UnityEngine;

/// <summary>
/// Marks an upgrade header text.
/// </summary>
public class UpgradeInfoHeader : MonoBehaviour
{
}
