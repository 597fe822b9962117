/*
 * Base for UI toggles. On Awake it hooks the Toggle on the same object, if there is one, and plays
 * the button sound on each value change; subclasses override ToggleValueChanged to add behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleType : MonoBehaviour
{
    protected Toggle toggle;

    protected virtual void Awake()
    {
        // Without a Toggle no listener is added, and toggle stays null for subclasses.
        if (GetComponent<Toggle>() != null)
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener((a =>
            {
                ToggleValueChanged(toggle);
            }));
        }
    }

    protected virtual void ToggleValueChanged(Toggle toggle)
    {
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);
    }
}
