/*
 * Tap toggle for a lighthouse decoration: Start hides every flare image except the first, and each
 * pointer press swaps which of the first two is visible. The "Surprise" analytics event is logged
 * on the first press only, once per instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Garnorex.Analytics;

public class LightHouseEffect : MonoBehaviour, IPointerDownHandler
{
    Image[] flareArray;
    bool analyticsSent;

    private void Awake()
    {
        // GetComponentsInChildren also returns an Image on FlareArray itself, which would then be
        // index 0.
        flareArray = transform.Find("FlareArray").GetComponentsInChildren<Image>();
    }
    void Start()
    {
        for (int i = 0; i < flareArray.Length; i++)
        {
            if (i != 0)
            {
                flareArray[i].enabled = false;
            }
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Needs at least two images; any beyond index 1 stay hidden.
        if (flareArray[0].enabled)
        {
            flareArray[0].enabled = false;
            flareArray[1].enabled = true;
        }
        else
        {
            flareArray[0].enabled = true;
            flareArray[1].enabled = false;
        }

        if (!analyticsSent)
        {
            AnalyticsBroadcaster.LogCustomEvent("Surprise", "LightHouse");
            analyticsSent = true;
        }
    }

}
