using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A selectable entry of a GarnorexToggleGroup.
/// </summary>
public class GarnorexToggle : MonoBehaviour
{
    private bool isOn;

    public bool IsOn
    {
        get { return isOn; }
        set { isOn = value; }
    }

    public void ChangeInteractable(bool condition)
    {
        GetComponent<Button>().interactable = condition;
    }
}
