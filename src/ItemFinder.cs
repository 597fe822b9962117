/*
 * Resets this object's image colour to white each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFinder : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        image.color = Color.white;
    }
}
