// Stand-in for the Wwise sound engine: plays nothing; the names of posted events are recorded in
// PostedEvents for the host and tests.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    static AkSoundEngine()
    {
        EngineHost.Resetting += PostedEvents.Clear;
    }

    public static List<string> PostedEvents { get; } = new List<string>();

    public static void PostEvent(string eventName, GameObject gameObject)
    {
        PostedEvents.Add(eventName);
    }

    public static void ExecuteActionOnEvent(string eventName, AkActionOnEventType actionType, GameObject gameObject, int transitionDuration, AkCurveInterpolation curve)
    {
    }

    public static void SetRTPCValue(string name, float value)
    {
    }
}
