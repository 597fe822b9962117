/*
 * Base class for UI buttons: Awake routes the sibling Button's clicks to the virtual
 * OnButtonClick, which plays the button-press sound. Subclasses override it and call base to keep
 * that sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonType : MonoBehaviour
{
    private int itemID;
    private string itemName;
    protected Button button;

    public string ItemName
    {
        get { return itemName; }
        set { itemName = value; }
    }

    public int ItemID
    {
        get { return itemID; }
        set { itemID = value; }
    }

    protected virtual void Awake()
    {
        // Without a Button on this object, button stays null and OnButtonClick is never wired;
        // subclasses overriding Awake must call base.Awake for the wiring to happen.
        if (GetComponent<Button>() != null)
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(delegate
            {
                OnButtonClick();
            });
        }
    }

    protected virtual void OnButtonClick()
    {
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);
    }
}
