using UnityEngine;

/// <summary>
/// Data shared by every map: the player's progress and the experience goal of each level.
/// </summary>
public class CommonDataManager
{
    public const int TOTAL_MAP_COUNT = 2;

    private static CommonDataManager instance;
    private ProgressInfo commonProgressInfo;
    private ExperienceInfo experienceInfo;

    public static CommonDataManager Instance => instance ?? (instance = new CommonDataManager());
    public ProgressInfo CommonProgressInfo => commonProgressInfo;

    private CommonDataManager()
    {
        ReloadProgressInfo();
        experienceInfo = Resources.Load<ExperienceInfo>("Data/Common/ExperienceInfo");
    }

    /// <summary>
    /// Called when the save's progress is replaced or removed, so a later save does not write the
    /// old progress back.
    /// </summary>
    public void ReloadProgressInfo()
    {
        commonProgressInfo = SaveManager.GetProgressInfo() ?? new ProgressInfo();
    }

    /// <summary>
    /// The points needed to pass the given level; levels start at 1, so level 1 is entry 0.
    /// </summary>
    public int GetExperienceValue(int experienceLevel)
    {
        return experienceInfo.LevelExperienceInfo[experienceLevel - 1];
    }
}
