/*
 * Per-player progress, serialized with short JSON keys inside the profile. It keeps per-map
 * completed-level and star counts, the app start time, a play counter and a referrer ID.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class ProgressInfo
{
    [JsonProperty("compLvl")]
    public int[] CompletedLevelCounts;

    [JsonProperty("tStar")]
    public int[] TotalStarCounts;

    [JsonProperty("appStartDate")]
    public DateTime appStartDate;

    [JsonProperty("pCountExp")]
    public int PlayCountForExp;

    [JsonProperty("referrer")]
    public string ReferrerID;

    public ProgressInfo()
    {
        // Arrays get one slot per map. The other constructor takes the map count explicitly
        // instead.
        CompletedLevelCounts = new int[CommonDataManager.TOTAL_MAP_COUNT];
        TotalStarCounts = new int[CommonDataManager.TOTAL_MAP_COUNT];
        // The start time is the local clock at construction and stays that way unless
        // deserialization overwrites it.
        appStartDate = DateTime.Now;
        PlayCountForExp = 0;
        ReferrerID = string.Empty;
    }

    public ProgressInfo(int mapCount)
    {
        CompletedLevelCounts = new int[mapCount];
        TotalStarCounts = new int[mapCount];
        appStartDate = DateTime.Now;
        PlayCountForExp = 0;
        ReferrerID = string.Empty;
    }
}
