using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A selectable entry of a GarnorexToggleGroup.
/// </summary>
public class GarnorexToggle : MonoBehaviour
{
    public bool IsOn { get; set; }

    public void ChangeInteractable(bool condition)
    {
        GetComponent<Button>().interactable = condition;
    }
}
