using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's save. Each record is kept as JSON in PlayerPrefs under its own key and read again
/// on every call, so nothing outlives a reload of PlayerPrefs. Map keys are "MapNN".
/// </summary>
public static class SaveManager
{
    private const string FIRST_MAP = "Map01";
    private const int START_COINS = 0;
    private const int START_DIAMONDS = 0;

    public static bool HasInitialized()
    {
        return Load("initialized", false);
    }

    public static void Init()
    {
        Store("coins", START_COINS);
        Store("diamonds", START_DIAMONDS);
        Store("initialized", true);
    }

    public static void UpdateVersion()
    {
        Store("version", Application.version);
    }

    public static bool GetTermsApprove()
    {
        return Load("termsApprove", false);
    }

    public static void SetTermsApprove(bool approved)
    {
        Store("termsApprove", approved);
    }

    public static bool HasSignedIn()
    {
        return Load("signedIn", false);
    }

    public static void SetSignedIn(bool signedIn)
    {
        Store("signedIn", signedIn);
    }

    /// <summary>
    /// Made once on first use and kept, so the cloud save can tell which device wrote it.
    /// </summary>
    public static string GetDeviceID()
    {
        if (!PlayerPrefs.HasKey("deviceID"))
        {
            Store("deviceID", Guid.NewGuid().ToString());
        }
        return Load<string>("deviceID", null);
    }

    public static int GetCoinCount()
    {
        return Load("coins", 0);
    }

    public static int GetDiamondCount()
    {
        return Load("diamonds", 0);
    }

    public static void AddCoins(int amount)
    {
        Store("coins", GetCoinCount() + amount);
    }

    public static void AddDiamonds(int amount)
    {
        Store("diamonds", GetDiamondCount() + amount);
    }

    public static void DecreaseCoins(int amount)
    {
        Store("coins", GetCoinCount() - amount);
    }

    public static void DecreaseDiamonds(int amount)
    {
        Store("diamonds", GetDiamondCount() - amount);
    }

    public static bool HasSufficientCoins(int coins)
    {
        return GetCoinCount() >= coins;
    }

    public static bool HasSufficientDiamonds(int diamonds)
    {
        return GetDiamondCount() >= diamonds;
    }

    public static bool HasSufficientCoinsAndDiamonds(int coins, int diamonds)
    {
        return HasSufficientCoins(coins) && HasSufficientDiamonds(diamonds);
    }

    public static int GetExperienceLevel()
    {
        return Load("expLevel", 1);
    }

    public static void SetExperienceLevel(int level)
    {
        Store("expLevel", level);
    }

    public static int GetExperiencePoints()
    {
        return Load("expPoints", 0);
    }

    public static void SetExperiencePoints(int points)
    {
        Store("expPoints", points);
    }

    /// <summary>
    /// Null when nothing is saved yet.
    /// </summary>
    public static ProgressInfo GetProgressInfo()
    {
        return Load<ProgressInfo>("progressInfo", null);
    }

    public static void SaveProgressInfo(ProgressInfo progressInfo)
    {
        Store("progressInfo", progressInfo);
    }

    /// <summary>
    /// slot is "main" for the map's progress or "prev" for its copy from before the last level;
    /// null when that map has none yet.
    /// </summary>
    public static MapInfo GetMapInfo(string mapKey, string slot)
    {
        return Load<MapInfo>(mapKey + "_MapInfo_" + slot, null);
    }

    public static void SaveMapInfo(string mapKey, string slot, MapInfo mapInfo)
    {
        Store(mapKey + "_MapInfo_" + slot, mapInfo);
    }

    public static LevelUnlockInfo GetLevelUnlockInfo(string mapKey)
    {
        return Load<LevelUnlockInfo>(mapKey + "_LevelUnlockInfo", null);
    }

    public static void SaveLevelUnlockInfo(string mapKey, LevelUnlockInfo levelUnlockInfo)
    {
        Store(mapKey + "_LevelUnlockInfo", levelUnlockInfo);
    }

    public static UpgradeInfo GetMapUpgradeInfo(string mapKey)
    {
        return Load<UpgradeInfo>(mapKey + "_UpgradeInfo", null);
    }

    public static void SaveMapUpgradeInfo(string mapKey, UpgradeInfo upgradeInfo)
    {
        Store(mapKey + "_UpgradeInfo", upgradeInfo);
    }

    /// <summary>
    /// The first map is every player's from the start.
    /// </summary>
    public static bool GetIsMapPurchased(string mapKey)
    {
        return mapKey == FIRST_MAP || Load(mapKey + "_Purchased", false);
    }

    public static void SaveIsMapPurchased(string mapKey, bool isPurchased)
    {
        Store(mapKey + "_Purchased", isPurchased);
    }

    public static bool HasStorageService()
    {
        return false;
    }

    public static IStorageService GetStorageService()
    {
        throw new NotImplementedException("issue 11");
    }

    public static void UploadUserData()
    {
        throw new NotImplementedException("issue 11");
    }

    public static void OverrideUserData(IStorageData userData)
    {
        throw new NotImplementedException("issue 11");
    }

    public static void StartRemoteTimeChecker()
    {
        throw new NotImplementedException("issue 11");
    }

    public static void RemoveUserProgress()
    {
        throw new NotImplementedException("issue 11");
    }

    private static T Load<T>(string key, T defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key)) : defaultValue;
    }

    private static void Store(string key, object value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
        PlayerPrefs.Save();
    }
}
