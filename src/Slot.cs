using UnityEngine;

/// <summary>
/// One machine slot of a SlotUpgrader; its children named "Lock" are shown while it is locked.
/// </summary>
public class Slot : MonoBehaviour
{
}
