/*
 * Switches its own GameObject off in Awake, so the object starts hidden.
 */
using UnityEngine;

public class Deactivator : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
