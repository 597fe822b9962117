using UnityEngine;

/// <summary>
/// Flags kept in PlayerPrefs, so they outlive the app.
/// </summary>
public class CommonVariables
{
    private static CommonVariables instance;

    public bool IsFirstOpen
    {
        get { return PlayerPrefs.GetInt("isFirstOpen", 1) == 1; }
        set { PlayerPrefs.SetInt("isFirstOpen", value ? 1 : 0); }
    }

    public static CommonVariables Instance => instance ?? (instance = new CommonVariables());
}
