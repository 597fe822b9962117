using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The "campaign" remote config: a store product sold with its own payout between two dates.
/// </summary>
[Serializable]
public class ProductCampaign
{
    public string ProductID;
    public int Coins;
    public int Diamonds;
    public DateTime StartDate;
    public DateTime EndDate;

    // Sprites are engine assets, not config values; whoever shows the campaign supplies them.
    [JsonIgnore]
    public List<Sprite> spriteList = new List<Sprite>();

    public bool IsActive(DateTime now)
    {
        return now >= StartDate && now < EndDate;
    }
}
