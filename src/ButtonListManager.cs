/*
 * Numbers the child ButtonType components, either on Awake or when a caller runs SetButtons. Each
 * one gets a zero-based ItemID, a name built from typeName, and a one-based label in its child
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonListManager : MonoBehaviour
{
    public string typeName;
    public bool setButtonsOnAwake;
    private ButtonType[] buttonTypeArray;
    private RectTransform lastButtonLocation;

    public ButtonType[] ButtonTypeArray
    {
        get { return buttonTypeArray; }
        set { buttonTypeArray = value; }
    }

    public RectTransform LastButtonLocation
    {
        get { return lastButtonLocation; }
        set { lastButtonLocation = value; }
    }

    private void Awake()
    {
        if (setButtonsOnAwake)
        {
            SetButtons();
        }
    }

    public void SetButtons()
    {
        // Numbering follows hierarchy order, active objects only, and running this again renumbers
        // every button.
        buttonTypeArray = GetComponentsInChildren<ButtonType>();
        for (int i = 0; i < buttonTypeArray.Length; i++)
        {
            buttonTypeArray[i].ItemID = i;
            // D2 pads to at least two digits, so typeName "Level" with i = 0 gives "Level01" and
            // with i = 99 gives "Level100".
            buttonTypeArray[i].ItemName = string.Format("{0}{1:D2}", typeName, i + 1);
            buttonTypeArray[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
        }
    }
}
