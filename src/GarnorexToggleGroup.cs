using System;
using UnityEngine;

/// <summary>
/// Keeps one of its GarnorexToggles selected.
/// </summary>
public class GarnorexToggleGroup : MonoBehaviour
{
    public void InitializeTheToggleGroup(GarnorexToggle[] toggles)
    {
        throw new NotImplementedException("issue 10");
    }

    public void ChangeToggleSetting(int index)
    {
        throw new NotImplementedException("issue 10");
    }
}
