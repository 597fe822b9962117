using System;
using UnityEngine;

/// <summary>
/// Parent of the settings panel; keeps the slider settings.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public bool Instantiated { get; private set; }

    public void SaveSliderSettings()
    {
        throw new NotImplementedException("issue 11");
    }
}
