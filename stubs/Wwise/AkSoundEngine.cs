// Stand-in for the Wwise sound engine: plays nothing; the names of posted and stopped events and the last value of
// each game parameter are recorded for the host and tests.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    static AkSoundEngine()
    {
        EngineHost.Resetting += PostedEvents.Clear;
        EngineHost.Resetting += StoppedEvents.Clear;
        EngineHost.Resetting += RtpcValues.Clear;
    }

    public static List<string> PostedEvents { get; } = new List<string>();

    public static List<string> StoppedEvents { get; } = new List<string>();

    public static Dictionary<string, float> RtpcValues { get; } = new Dictionary<string, float>();

    public static void PostEvent(string eventName, GameObject gameObject)
    {
        PostedEvents.Add(eventName);
    }

    public static void ExecuteActionOnEvent(string eventName, AkActionOnEventType actionType, GameObject gameObject, int transitionDuration, AkCurveInterpolation curve)
    {
        StoppedEvents.Add(eventName);
    }

    public static void SetRTPCValue(string name, float value)
    {
        RtpcValues[name] = value;
    }
}
