// Stand-in for the Wwise AkAmbient component: posts its event through the AkSoundEngine stand-in.
using UnityEngine;

public class AkAmbient : MonoBehaviour
{
    public string eventName;

    GameObject postedOn;

    public void HandleEvent(GameObject in_gameObject)
    {
        postedOn = in_gameObject;
        AkSoundEngine.PostEvent(eventName, in_gameObject);
    }

    public void Stop(int transitionDuration, AkCurveInterpolation curveInterpolation = AkCurveInterpolation.AkCurveInterpolation_Linear)
    {
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.AkActionOnEventType_Stop, postedOn, transitionDuration, curveInterpolation);
    }
}
