using UnityEngine;

/// <summary>
/// A screen under "MenuCanvas", shown and hidden by MenuSystem.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    public virtual void OnShow()
    {
        // The upgrade list, on the parent of its screen, refreshes each time the screen is shown.
        UpgradeMenu upgradeMenu = GetComponentInParent<UpgradeMenu>();
        if (upgradeMenu != null)
        {
            upgradeMenu.OnEnableFromChild();
        }
    }
}
