/*
 * Controls the in-app purchase popup. It keeps a static instance, which the last one to wake
 * overwrites, plus the tab and toggle components found under it. Opening the window shows the
 * "InAppMenu" popup through the MenuSystem on the root's "MenuCanvas" child, then turns on the
 * toggle for the requested type. The toggle's IAPMenuTabToggleButton then calls ShowTheTab.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPMenuManager : MonoBehaviour
{
    private static IAPMenuManager instance;
    private MenuSystem menuSystem;
    private IAPMenuTab[] menuTabArray;
    private Toggle[] toggleArray;

    public static IAPMenuManager Instance => instance;

    private void Awake()
    {
        instance = this;
        menuSystem = transform.root.Find("MenuCanvas").GetComponent<MenuSystem>();
        // GetComponentsInChildren skips objects that are inactive at Awake, so only toggles and
        // tabs active at that point are managed.
        toggleArray = GetComponentsInChildren<Toggle>();
        menuTabArray = GetComponentsInChildren<IAPMenuTab>();
    }

    public void DisplayIAPWindow(IAPMenuType menuType)
    {
        if (menuSystem == null)
        {
            // The lookup is repeated when the cached reference is missing or destroyed, so the
            // root must still have a "MenuCanvas" child holding a MenuSystem.
            menuSystem = transform.root.Find("MenuCanvas").GetComponent<MenuSystem>();
        }
        menuSystem.ShowPopUp("InAppMenu");
        ActivateToggle(menuType);
    }

    /// <summary>
    /// Activates every tab whose menuType matches and deactivates all others; a type with no tab
    /// leaves all of them hidden.
    /// </summary>
    public void ShowTheTab(IAPMenuType tabType)
    {
        for (int i = 0; i < menuTabArray.Length; i++)
        {
            if (tabType == menuTabArray[i].menuType)
            {
                menuTabArray[i].gameObject.SetActive(true);
            }
            else
            {
                menuTabArray[i].gameObject.SetActive(false);
            }
        }
    }

    private void ActivateToggle(IAPMenuType tabType)
    {
        for (int i = 0; i < toggleArray.Length; i++)
        {
            // Each toggle must carry an IAPMenuTabToggleButton, or this throws. A Unity Toggle
            // raises no change event when it is already on, so an already-selected tab is not
            // reshown.
            if (tabType == toggleArray[i].transform.GetComponent<IAPMenuTabToggleButton>().menuType)
            {
                toggleArray[i].isOn = true;
            }
        }
    }
}
