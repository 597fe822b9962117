using System;
using UnityEngine;

/// <summary>
/// Shows the time left until an end date.
/// </summary>
public class CountDownTimer : MonoBehaviour
{
    public void SetEndDate(DateTime endDate)
    {
        throw new NotImplementedException("issue 13");
    }
}
