/*
 * Holds per-level star counts, serialized under "lvlStars", plus per-level play counts that stay
 * out of JSON.
 */
using Newtonsoft.Json;

[System.Serializable]
public class LevelUnlockInfo
{
    [JsonProperty("lvlStars")]
    public int[] LevelStars;
    [JsonIgnore]
    public int[] PlayCountForStar;

    public LevelUnlockInfo()
    {
        LevelStars = new int[40];
        PlayCountForStar = new int[40];
    }

    public LevelUnlockInfo(int levelCount)
    {
        LevelStars = new int[levelCount];
        PlayCountForStar = new int[levelCount];
        if (TesterOptions.IsTestActive && TesterOptions.UnlockTheLevels)
        {
            // Integer division: 40 levels give 36, so levels 0 to 35 get one star in this test
            // mode.
            for (int i = 0; i < levelCount * 9 / 10; i++)
            {
                LevelStars[i] = 1;
            }
        }
    }

}
