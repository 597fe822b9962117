/*
 * Tab toggle that, when switched on, asks IAPMenuManager to show the tab of its menuType.
 */
using UnityEngine.UI;

public class IAPMenuTabToggleButton : ToggleType
{
    public IAPMenuType menuType;

    public IAPMenuTabToggleButton()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void ToggleValueChanged(Toggle toggle)
    {
        base.ToggleValueChanged(toggle);
        // Switching off does nothing here; the toggle switched on next shows its own tab and hides
        // the rest.
        if (toggle.isOn)
        {
            IAPMenuManager.Instance.ShowTheTab(menuType);
        }
    }
}
