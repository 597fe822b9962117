// Stand-in for the Wwise AkAmbient component: posts its event through the AkSoundEngine stand-in.
using UnityEngine;

public class AkAmbient : MonoBehaviour
{
    public string eventName;

    public void HandleEvent(GameObject target)
    {
        AkSoundEngine.PostEvent(eventName, target);
    }

    public void Stop(int transitionDuration, AkCurveInterpolation curveInterpolation = AkCurveInterpolation.AkCurveInterpolation_Linear)
    {
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, transitionDuration, curveInterpolation);
    }
}
