/*
 * Customer order timer bar that colors and fills an image by the ratio of the given time to the
 * waiting time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeBar : MonoBehaviour
{
    // timeBar immage in customer gameObject
    private Image orderTimeImage;

    public Color32 colorFull;
    public Color32 colorEmpty;

    void Awake()
    {
        orderTimeImage = GetComponent<Image>();
    }
    public void SetTime(float timeValue, float customerWaitingTime)
    {
        // The ratio is timeValue / customerWaitingTime; e.g. 3 of 12 gives 0.25, a quarter fill
        // tinted a quarter of the way from colorEmpty toward colorFull.
        orderTimeImage.color = Color32.Lerp(colorEmpty, colorFull, timeValue / customerWaitingTime);
        orderTimeImage.fillAmount = timeValue / customerWaitingTime;
    }
}
