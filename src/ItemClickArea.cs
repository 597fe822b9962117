/*
 * Caches this object's Image, which DragAndDropItem uses as its raycast target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemClickArea : MonoBehaviour
{
    [HideInInspector] public Image ClickImage => clickImage;

    private Image clickImage;
    
    private void Awake()
    {
        clickImage = GetComponent<Image>();
    }
}
