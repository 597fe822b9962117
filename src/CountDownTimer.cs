using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows on its Text the time left until an end date, as days and hours:minutes:seconds.
/// </summary>
public class CountDownTimer : MonoBehaviour
{
    private DateTime endDate;

    public void SetEndDate(DateTime endDate)
    {
        this.endDate = endDate;
        ShowTimeLeft();
    }

    private void Update()
    {
        ShowTimeLeft();
    }

    private void ShowTimeLeft()
    {
        TimeSpan timeLeft = endDate > DateTime.Now ? endDate - DateTime.Now : TimeSpan.Zero;
        GetComponent<Text>().text = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
    }
}
