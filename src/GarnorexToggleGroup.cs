/*
 * Stores the toggles it is given, which must happen before any selection. ChangeToggleSetting
 * turns on the toggle at the index and every other one off; an index outside the array turns all
 * of them off.
 */
using UnityEngine;

/// <summary>
/// Keeps one of its GarnorexToggles selected.
/// </summary>
public class GarnorexToggleGroup : MonoBehaviour
{
    private GarnorexToggle[] toggles;

    public void InitializeTheToggleGroup(GarnorexToggle[] toggles)
    {
        this.toggles = toggles;
    }

    public void ChangeToggleSetting(int index)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].IsOn = i == index;
        }
    }
}
