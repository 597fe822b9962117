using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// A map's saved achievement progress, kept in the cloud record by map id: each stat's value.
/// </summary>
[Serializable]
public class AchievementContainer
{
    [JsonProperty("prg")]
    public Dictionary<string, int> Progress = new Dictionary<string, int>();
}
