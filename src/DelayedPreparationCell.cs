using UnityEngine;

/// <summary>
/// Marks a preparation cell that waits for its plate to be full before preparing.
/// </summary>
public class DelayedPreparationCell : MonoBehaviour
{
}
