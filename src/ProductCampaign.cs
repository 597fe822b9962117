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

    // Sprites are engine assets, not config values; no campaign art ships, so a blank placeholder
    // stands in for it.
    [JsonIgnore]
    public List<Sprite> spriteList = new List<Sprite> { Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f) };

    public bool IsActive(DateTime now)
    {
        return now >= StartDate && now < EndDate;
    }
}
