using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent of the settings panel; keeps the music and sound slider values in the save.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public Slider MusicSlider;
    public Slider SoundSlider;

    /// <summary>
    /// False until the saved values are on the sliders, so a panel closed before then cannot
    /// save the sliders' defaults over them.
    /// </summary>
    public bool Instantiated { get; private set; }

    private void Start()
    {
        MusicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1f);
        SoundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1f);
        Instantiated = true;
    }

    public void SaveSliderSettings()
    {
        PlayerPrefs.SetFloat("musicVolume", MusicSlider.value);
        PlayerPrefs.SetFloat("soundVolume", SoundSlider.value);
        PlayerPrefs.Save();
    }
}
