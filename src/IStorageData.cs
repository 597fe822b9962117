/// <summary>
/// One user's whole save as the cloud keeps it; map ids are the save's map keys ("Map01").
/// </summary>
public interface IStorageData
{
    void SetDeviceID(string id);
    int GetCoins();
    void SetCoins(int coins);
    int GetDiamond();
    void SetDiamond(int diamond);
    int GetExpLevels();
    void SetExpLevels(int expLevels);
    int GetExpPoints();
    void SetExpPoints(int expPoints);
    /// <summary>
    /// Each Has method reports whether that part is present, so a caller can check it before
    /// calling the matching Get.
    /// </summary>
    ProgressInfo GetProgressInfo();
    void SetProgressInfo(ProgressInfo progressInfo);
    bool HasProgressInfo();
    /// <summary>
    /// Map, unlock, upgrade and achievement data are stored per map id, so each map keeps its own
    /// set.
    /// </summary>
    MapInfo GetMapInfo(string mapID);
    void SetMapInfo(string mapID, MapInfo mapInfo);
    bool HasMapInfo(string mapID);
    LevelUnlockInfo GetLevelUnlockInfo(string mapID);
    void SetLevelUnlockInfo(string mapID, LevelUnlockInfo levelUnlockInfo);
    bool HasLevelUnlockInfo(string mapID);
    UpgradeInfo GetUpgradeInfo(string mapID);
    void SetUpgradeInfo(string mapID, UpgradeInfo upgradeInfo);
    bool HasUpgradeInfo(string mapID);
    AchievementContainer GetAchievements(string mapID);
    void SetAchievements(string mapID, AchievementContainer data);
    bool HasAchievements(string mapID);
    /// <summary>
    /// Purchase state has only a getter and a setter, with no Has check.
    /// </summary>
    bool GetMapPurchased(string mapID);
    void SetMapPurchased(string mapID, bool isPurchased);
}
