/*
 * Wraps the Wwise sound engine behind one lazily made instance. It posts events by name,
 * optionally on a game object, and stops them by name with a linear fade. Ambience and level music
 * names are built by appending a number, so map 2 posts "ambience_map2" and level music index 3
 * posts "level_music3".
 */
using UnityEngine;

/// <summary>
/// Posts the game's sound events to the audio engine; each event name is the Wwise event's name.
/// </summary>
public class SoundManagerWwise
{
    public const string ui_button_pressed = "ui_button_pressed";
    public const string ui_applause = "ui_applause";
    public const string ui_coin_collected = "ui_coin_collected";
    public const string ui_coin_spent = "ui_coin_spent";
    public const string coin_calculation = "coin_calculation";
    public const string end_coin_calculation = "end_coin_calculation";
    public const string diamond_earn = "diamond_earn";
    public const string diamond_spent = "diamond_spent";
    public const string level_up = "level_up";
    public const string ingredient_put = "ingredient_put";
    public const string ingredient_taken = "ingredient_taken";
    public const string food_ready = "food_ready";
    public const string other_veggie = "other_veggie";
    public const string pour_coffee = "pour_coffee";
    public const string roll = "roll";
    public const string shovel_in = "shovel_in";
    public const string shovel_out = "shovel_out";
    public const string tap_cut = "tap_cut";

    private static SoundManagerWwise instance;

    /// <summary>
    /// Made on first use and kept from then on.
    /// </summary>
    public static SoundManagerWwise Instance => instance ?? (instance = new SoundManagerWwise());

    public void PlayEvent(string eventName, GameObject gameObject = null)
    {
        AkSoundEngine.PostEvent(eventName, gameObject);
    }

    public void StopEvent(string eventName, int transitionDuration, GameObject gameObject)
    {
        // transitionDuration is the fade length in milliseconds and is passed straight through,
        // with the fade curve fixed to linear.
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, transitionDuration, AkCurveInterpolation.AkCurveInterpolation_Linear);
    }

    public void PlayAmbienceMusic(int mapID)
    {
        PlayEvent("ambience_map" + mapID);
    }

    public void PauseAmbienceMusic(int mapID)
    {
        // Stops with a zero fade and no game object.
        StopEvent("ambience_map" + mapID, 0, null);
    }

    public void PlayLevelMusic(int levelMusicIndex)
    {
        PlayEvent("level_music" + levelMusicIndex);
    }

    public void ChangeTimePassedValue(float timePassed)
    {
        // With no game object given, the engine sets the "time_passed" parameter globally rather
        // than on one emitter.
        AkSoundEngine.SetRTPCValue("time_passed", timePassed);
    }
}
