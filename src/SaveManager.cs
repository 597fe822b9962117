using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's save. Each record is kept as JSON in PlayerPrefs under its own key and read again
/// on every call, so nothing outlives a reload of PlayerPrefs. Map keys are "MapNN".
/// </summary>
public static class SaveManager
{
    private const string FIRST_MAP = "Map01";
    private const float REMOTE_UPLOAD_INTERVAL = 300f;

    private static Coroutine remoteTimeChecker;

    public static bool HasInitialized()
    {
        return Load("initialized", false);
    }

    public static void Init()
    {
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
    /// Null when that map has none yet.
    /// </summary>
    public static AchievementContainer GetAchievements(string mapKey)
    {
        return Load<AchievementContainer>(mapKey + "_Achievements", null);
    }

    public static void SaveAchievements(string mapKey, AchievementContainer achievements)
    {
        Store(mapKey + "_Achievements", achievements);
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
        GarnorexFirebaseAuthentication authentication = GarnorexFirebaseAuthentication.GetInstance();
        return authentication != null && authentication.HasUserInfo();
    }

    /// <summary>
    /// The cloud save of the signed-in Firebase user; null when no one is signed in.
    /// </summary>
    public static IStorageService GetStorageService()
    {
        return HasStorageService() ? new FirebaseStorageService(GarnorexFirebaseAuthentication.GetInstance().GetUserInfo()) : null;
    }

    /// <summary>
    /// Writes the whole local save to the cloud, marked with this device's id so another device
    /// can tell that the cloud save is not its own.
    /// </summary>
    public static void UploadUserData()
    {
        IStorageService storageService = GetStorageService();
        IStorageData userData = storageService.CreateEmptyData();
        userData.SetDeviceID(GetDeviceID());
        userData.SetCoins(GetCoinCount());
        userData.SetDiamond(GetDiamondCount());
        userData.SetExpLevels(GetExperienceLevel());
        userData.SetExpPoints(GetExperiencePoints());
        userData.SetProgressInfo(GetProgressInfo());
        for (int mapID = 1; mapID <= CommonDataManager.TOTAL_MAP_COUNT; mapID++)
        {
            string mapKey = GetMapKey(mapID);
            if (GetMapInfo(mapKey, "main") != null)
            {
                userData.SetMapInfo(mapKey, GetMapInfo(mapKey, "main"));
            }
            if (GetLevelUnlockInfo(mapKey) != null)
            {
                userData.SetLevelUnlockInfo(mapKey, GetLevelUnlockInfo(mapKey));
            }
            if (GetMapUpgradeInfo(mapKey) != null)
            {
                userData.SetUpgradeInfo(mapKey, GetMapUpgradeInfo(mapKey));
            }
            if (GetAchievements(mapKey) != null)
            {
                userData.SetAchievements(mapKey, GetAchievements(mapKey));
            }
            userData.SetMapPurchased(mapKey, GetIsMapPurchased(mapKey));
        }
        storageService.UploadUserData(userData);
    }

    /// <summary>
    /// The cloud save replaces the local progress, so records it lacks do not survive from the
    /// local one.
    /// </summary>
    public static void OverrideUserData(IStorageData userData)
    {
        RemoveUserProgress();
        Store("coins", userData.GetCoins());
        Store("diamonds", userData.GetDiamond());
        SetExperienceLevel(userData.GetExpLevels());
        SetExperiencePoints(userData.GetExpPoints());
        if (userData.HasProgressInfo())
        {
            SaveProgressInfo(userData.GetProgressInfo());
        }
        for (int mapID = 1; mapID <= CommonDataManager.TOTAL_MAP_COUNT; mapID++)
        {
            string mapKey = GetMapKey(mapID);
            if (userData.HasMapInfo(mapKey))
            {
                SaveMapInfo(mapKey, "main", userData.GetMapInfo(mapKey));
            }
            if (userData.HasLevelUnlockInfo(mapKey))
            {
                SaveLevelUnlockInfo(mapKey, userData.GetLevelUnlockInfo(mapKey));
            }
            if (userData.HasUpgradeInfo(mapKey))
            {
                SaveMapUpgradeInfo(mapKey, userData.GetUpgradeInfo(mapKey));
            }
            if (userData.HasAchievements(mapKey))
            {
                SaveAchievements(mapKey, userData.GetAchievements(mapKey));
            }
            SaveIsMapPurchased(mapKey, userData.GetMapPurchased(mapKey));
        }
        CommonDataManager.Instance.ReloadProgressInfo();
    }

    /// <summary>
    /// Runs on the kept authentication object, so the uploads go on across scenes until the user
    /// signs out; a new start replaces the running one.
    /// </summary>
    public static void StartRemoteTimeChecker()
    {
        MonoBehaviour host = GarnorexFirebaseAuthentication.GetInstance();
        if (remoteTimeChecker != null)
        {
            host.StopCoroutine(remoteTimeChecker);
        }
        remoteTimeChecker = host.StartCoroutine(UploadWhileSignedIn());
    }

    private static IEnumerator UploadWhileSignedIn()
    {
        yield return new WaitForSecondsRealtime(REMOTE_UPLOAD_INTERVAL);
        while (HasStorageService())
        {
            UploadUserData();
            yield return new WaitForSecondsRealtime(REMOTE_UPLOAD_INTERVAL);
        }
    }

    /// <summary>
    /// Clears the player's progress; the device id, terms approval and version stay.
    /// </summary>
    public static void RemoveUserProgress()
    {
        foreach (string key in new[] { "coins", "diamonds", "expLevel", "expPoints", "progressInfo" })
        {
            PlayerPrefs.DeleteKey(key);
        }
        for (int mapID = 1; mapID <= CommonDataManager.TOTAL_MAP_COUNT; mapID++)
        {
            string mapKey = GetMapKey(mapID);
            foreach (string record in new[] { "_MapInfo_main", "_MapInfo_prev", "_LevelUnlockInfo", "_UpgradeInfo", "_Achievements", "_Purchased" })
            {
                PlayerPrefs.DeleteKey(mapKey + record);
            }
        }
        PlayerPrefs.Save();
        CommonDataManager.Instance.ReloadProgressInfo();
    }

    public static string GetMapKey(int mapID)
    {
        return string.Format("Map{0:D2}", mapID);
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
