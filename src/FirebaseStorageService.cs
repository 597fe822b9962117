/*
 * Keeps one signed-in player's game data in a Firebase Realtime Database, under "users/{uid}" for
 * the profile and "rewards/{uid}" for pending rewards. FirebaseStorageData is the in-memory
 * profile, and its short JSON keys are the field names stored remotely. RetrieveUserData reads the
 * whole profile and UploadUserData writes it back, so the two depend on the same attributes. Each
 * remote call is asynchronous and reports back through a callback or a log line from a
 * ContinueWith continuation. Every path is built from GetUserID at call time, so the user passed
 * to the constructor decides where all reads and writes go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using Garnorex.Analytics;
using Newtonsoft.Json;
using UnityEngine;

public class FirebaseStorageService: IStorageService
{
    private FirebaseUser firebaseUser;

	/// <summary>
	/// Stores the user for later path building and sets the database URL used when running in the
	/// Unity editor on the default Firebase app, before any database reference is requested.
	/// </summary>
	public FirebaseStorageService(FirebaseUser firebaseUser)
    {
        this.firebaseUser = firebaseUser;
        Firebase.FirebaseApp app = Firebase.FirebaseApp.DefaultInstance;

        FirebaseEditorExtensions.SetEditorDatabaseUrl(app, "https://storage-db.example/");
    }

    #region Serializable Class

    [Serializable]
    public class FirebaseStorageData : IStorageData
    {
        [JsonProperty("devID")]
        private string deviceID;

        [JsonProperty("pInf")]
        private ProgressInfo progressInfo;

        [JsonProperty("sum")]
        private int[] summary = new int[4];

        [JsonProperty("mInf")]
        private Dictionary<string, MapInfo> mapInfoDic = new Dictionary<string, MapInfo>();

        [JsonProperty("mPurc")]
        private Dictionary<string, bool> mapPurchaseDic = new Dictionary<string, bool>();

        [JsonProperty("mUnl")]
        private Dictionary<string, LevelUnlockInfo> mapLevelUnlockDic = new Dictionary<string, LevelUnlockInfo>();

        [JsonProperty("mUpg")]
        private Dictionary<string, UpgradeInfo> mapUpgradeInfo = new Dictionary<string, UpgradeInfo>();

        [JsonProperty("mAch")]
        private Dictionary<string, AchievementContainer> achievementDic = new Dictionary<string, AchievementContainer>();

        /// <summary>
        /// Parameterless constructor Newtonsoft uses when deserializing, after field initializers
        /// have created the empty dictionaries and the zeroed summary.
        /// </summary>
        public FirebaseStorageData()
        {
        }

        public AchievementContainer GetAchievements(string mapID)
        {
            return achievementDic[mapID];
        }

        public string GetDeviceID()
        {
            return deviceID;
        }

        public void SetDeviceID(string id)
        {
            this.deviceID = id;
        }

        public int GetCoins()
        {
            return summary[2];
        }

        public int GetDiamond()
        {
            return summary[3];
        }

        public int GetExpLevels()
        {
            return summary[0];
        }

        public int GetExpPoints()
        {
            return summary[1];
        }

        public LevelUnlockInfo GetLevelUnlockInfo(string mapID)
        {
            return mapLevelUnlockDic[mapID];
        }

        public MapInfo GetMapInfo(string mapID)
        {
            return mapInfoDic[mapID];
        }

        public ProgressInfo GetProgressInfo()
        {
            return progressInfo;
        }

        public UpgradeInfo GetUpgradeInfo(string mapID)
        {
            return mapUpgradeInfo[mapID];
        }

        public bool HasLevelUnlockInfo(string mapID)
        {
            return mapLevelUnlockDic.ContainsKey(mapID);
        }

        public bool HasMapInfo(string mapID)
        {
            return mapInfoDic.ContainsKey(mapID);
        }

        public bool HasProgressInfo()
        {
            return progressInfo != null;
        }

        public bool HasAchievements(string mapID)
        {
            return achievementDic.ContainsKey(mapID);
        }

        public bool HasUpgradeInfo(string mapID)
        {
            return mapUpgradeInfo.ContainsKey(mapID);
        }

        public void SetAchievements(string mapID, AchievementContainer data)
        {
            achievementDic.Add(mapID, data);
        }

        public void SetCoins(int coins)
        {
            summary[2] = coins;
        }

        public void SetDiamond(int diamond)
        {
            summary[3] = diamond;
        }

        public void SetExpLevels(int expLevels)
        {
            summary[0] = expLevels;
        }

        public void SetExpPoints(int expPoints)
        {
            summary[1] = expPoints;
        }

        public void SetLevelUnlockInfo(string mapID, LevelUnlockInfo levelUnlockInfo)
        {
            mapLevelUnlockDic.Add(mapID, levelUnlockInfo);
        }

        public void SetMapInfo(string mapID, MapInfo mapInfo)
        {
            mapInfoDic.Add(mapID, mapInfo);
        }

        public void SetMapPurchased(string mapID, bool isPurchased)
        {
            mapPurchaseDic.Add(mapID, isPurchased);
        }

        public void SetProgressInfo(ProgressInfo progressInfo)
        {
            this.progressInfo = progressInfo;
        }

        public void SetUpgradeInfo(string mapID, UpgradeInfo upgradeInfo)
        {
            mapUpgradeInfo.Add(mapID, upgradeInfo);
        }

        /// <summary>
        /// The only lookup with a fallback: a map with no purchase entry reads as not purchased
        /// rather than throwing.
        /// </summary>
        public bool GetMapPurchased(string mapID)
        {
            return mapPurchaseDic.ContainsKey(mapID) ? mapPurchaseDic[mapID] : false;
        }
    }
    #endregion

    /// <summary>
    /// Subtracts coins and diamonds from one stored reward entry, which is a list holding coins at
    /// index 0 and diamonds at index 1. It reads the entry and then writes it back in a separate
    /// call. The callback gets true only when the write succeeds. A failed read, a missing entry or
    /// an empty list all report false.
    /// </summary>
    public void DecreaseOnRewardsData(string key, int coins, int diamonds, System.Action<bool> onTaskComplete)
    {
        Debug.Log("FirebaseStorageService - Retrieving Rewards from remote: " + GetUserID() + "/" + key);
        string path = string.Format("rewards/{0}/{1}", GetUserID(), key);
        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                DataSnapshot dataSnapshot = task.Result;
                if (dataSnapshot != null && dataSnapshot.Exists)
                {
                    // GetValue(false) returns the stored array as a List<object>, and whole
                    // numbers in it arrive as long, which the casts below rely on.
                    List<object> data = (dataSnapshot.GetValue(false) as List<object>);
                    if (data != null && data.Count > 0)
                    {
                        Debug.Log("FirebaseStorageService - Decrease Reward Values...");
                        // Each amount is clamped at zero. For example, a stored [50, 3] reduced by
                        // 20 coins and 5 diamonds becomes [30, 0].
                        data[0] = Math.Max(0, (long)data[0] - coins);
                        data[1] = Math.Max(0, (long)data[1] - diamonds);

                        FirebaseDatabase.DefaultInstance
                        .GetReference(path)
                        .SetValueAsync(data).ContinueWith(innerTask =>
                        {
                            if (HasTaskSuccessful(innerTask))
                            {
                                Debug.Log("FirebaseStorageService - Set value successful.");
                                onTaskComplete.Invoke(true);
                            }
                            else
                            {
                                Debug.Log("FirebaseStorageService - Set value failed.");
                                onTaskComplete.Invoke(false);
                            }
                        });
                    }
                    else
                    {
                        Debug.Log("FirebaseStorageService - Abort the transaction...");
                        onTaskComplete.Invoke(false);
                    }

                }
                else
                {
                    Debug.Log("FirebaseStorageService - Rewards Data is missing!");
                    onTaskComplete.Invoke(false);
                }
            }
            else
            {
                Debug.LogError("FirebaseStorageService - RetreiveRewardsData has failed!");
                onTaskComplete.Invoke(false);
            }
        });
    }

    /// <summary>
    /// Reads every reward entry of the user at once and deserializes it as key to integer list. The
    /// callback gets null when the node is absent or the read fails, so callers must handle null.
    /// </summary>
    public void RetrieveRewardsData(Action<Dictionary<string, List<int>>> onComplete)
    {
        Debug.Log("FirebaseStorageService - Retrieving Rewards from remote...");
        string path = string.Format("rewards/{0}", GetUserID());
        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                DataSnapshot dataSnapshot = task.Result;
                if (dataSnapshot != null && dataSnapshot.Exists)
                {
                    // Logs the size of the downloaded raw JSON string as an analytics event,
                    // tagged so the different downloads can be told apart.
                    AnalyticsBroadcaster.LogCustomEvent("Download_Data_Size", "Rewards_Data", dataSnapshot.GetRawJsonValue().Length);
                    Debug.Log("FirebaseStorageService - Raw Rewards Data: " + dataSnapshot.GetRawJsonValue());
                    Dictionary<string, List<int>> rewards = JsonConvert.DeserializeObject<Dictionary<string, List<int>>>(dataSnapshot.GetRawJsonValue());

                    Debug.Log("FirebaseStorageService - Retrieving Rewards Data from remote - DONE");
                    onComplete.Invoke(rewards);
                }
                else
                {
                    Debug.Log("FirebaseStorageService - Rewards Data is missing!");
                    onComplete.Invoke(null);
                }
            }
            else
            {
                Debug.LogError("FirebaseStorageService - RetreiveRewardsData has failed!");
                onComplete.Invoke(null);
            }
        });
    }

    /// <summary>
    /// Reads only the "devID" child of the profile, the same value FirebaseStorageData keeps under
    /// that key. The raw JSON is a quoted string, which DeserializeObject&lt;string&gt; unwraps.
    /// The callback gets null when the value is absent or the read fails.
    /// </summary>
    public void RetrieveDeviceID(Action<string> onRetrieve)
    {
        Debug.Log("FirebaseStorageService - Retrieving Device ID from remote...");
        string path = string.Format("users/{0}/devID", GetUserID());
        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                DataSnapshot dataSnapshot = task.Result;
                if (dataSnapshot != null && dataSnapshot.Exists)
                {
                    AnalyticsBroadcaster.LogCustomEvent("Download_Data_Size", "Device_ID_Data", dataSnapshot.GetRawJsonValue().Length);
                    Debug.Log("FirebaseStorageService - Raw devID: " + dataSnapshot.GetRawJsonValue());
                    string deviceID = JsonConvert.DeserializeObject<string>(dataSnapshot.GetRawJsonValue());

                    Debug.Log("FirebaseStorageService - Retrieving devID - DONE");
                    onRetrieve.Invoke(deviceID);
                }
                else
                {
                    Debug.Log("FirebaseStorageService - RetrieveDeviceID has failed! (Device ID is missing)");
                    onRetrieve.Invoke(null);
                }
            }
            else
            {
                Debug.LogError("FirebaseStorageService - RetrieveDeviceID has failed!");
                onRetrieve.Invoke(null);
            }
        });
    }

    /// <summary>
    /// Reads only the "sum" array of the profile. Unlike the other readers, it never passes null. A
    /// missing node or a failed read yields four zeros, which matches a fresh FirebaseStorageData.
    /// </summary>
    public void RetrieveSummary(Action<int[]> onRetrieve)
    {
        Debug.Log("FirebaseStorageService - Retrieving Summary from remote...");
        string path = string.Format("users/{0}/sum", GetUserID());
        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                DataSnapshot dataSnapshot = task.Result;
                if (dataSnapshot != null && dataSnapshot.Exists)
                {
                    AnalyticsBroadcaster.LogCustomEvent("Download_Data_Size", "Summary_User_Data", dataSnapshot.GetRawJsonValue().Length);
                    Debug.Log("FirebaseStorageService - Raw Remote Summary Data: " + dataSnapshot.GetRawJsonValue());
                    int[] summary = JsonConvert.DeserializeObject<int[]>(dataSnapshot.GetRawJsonValue());

                    Debug.Log("FirebaseStorageService - Retrieving Summary from remote - DONE");
                    onRetrieve.Invoke(summary);
                }
                else
                {
                    Debug.Log("FirebaseStorageService - User Summary Data is missing!");
                    onRetrieve.Invoke(new int[4]);
                }
            }
            else
            {
                Debug.LogError("FirebaseStorageService - RetrieveSummary has failed!");
                onRetrieve.Invoke(new int[4]);
            }
        });
    }

    /// <summary>
    /// Downloads the whole "users/{uid}" node and deserializes it into FirebaseStorageData. JSON
    /// keys that match no field are ignored by default. The callback gets null when no profile
    /// exists or the read fails, and callers can then start from CreateEmptyData.
    /// </summary>
    public void RetrieveUserData(Action<IStorageData> onComplete)
    {
        Debug.Log("FirebaseStorageService - Retrieving UserData from remote...");
        string path = string.Format("users/{0}", GetUserID());
        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                DataSnapshot dataSnapshot = task.Result;
                if (dataSnapshot != null && dataSnapshot.Exists)
                {
                    AnalyticsBroadcaster.LogCustomEvent("Download_Data_Size", "Whole_User_Data", dataSnapshot.GetRawJsonValue().Length);
                    Debug.Log("FirebaseStorageService - Raw Remote Data: " + dataSnapshot.GetRawJsonValue());
                    FirebaseStorageData remoteData = JsonConvert.DeserializeObject<FirebaseStorageData>(dataSnapshot.GetRawJsonValue());

                    Debug.Log("FirebaseStorageService - Retrieving UserData from remote - DONE");
                    onComplete.Invoke(remoteData);
                }
                else
                {
                    Debug.Log("FirebaseStorageService - User Data is missing!");
                    onComplete.Invoke(null);
                }
            }
            else
            {
                Debug.LogError("FirebaseStorageService - RetrieveUserData has failed!");
                onComplete.Invoke(null);
            }
        });
    }

    /// <summary>
    /// Writes the fixed two-element list [10, 10] as a reward entry under a fixed key, in the
    /// coins-then-diamonds layout that DecreaseOnRewardsData expects.
    /// </summary>
    private void UploadTestData()
    {
        List<int> testRewards = new List<int>() { 10, 10 };
        FirebaseDatabase.DefaultInstance
        .RootReference.Child("rewards").Child(GetUserID()).Child("deneme")
        .SetValueAsync(testRewards).ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                Debug.Log("FirebaseStorageService - Upload User Data - DONE");
            }
            else
            {
                Debug.LogError("FirebaseStorageService - Upload User Data - FAILED!");
            }
        });
    }

    /// <summary>
    /// Replaces the whole profile node with the serialized object, so remote fields absent from the
    /// object are dropped. The argument must be a FirebaseStorageData, or the cast throws
    /// InvalidCastException. Nothing reports the outcome to the caller; success or failure is only
    /// logged.
    /// </summary>
    public void UploadUserData(IStorageData userData)
    {
        Debug.Log("FirebaseStorageService - Uploading User Data...");
        FirebaseStorageData data = (FirebaseStorageData)userData;

        // Serializes with the same JsonProperty names RetrieveUserData reads, so a download and
        // upload round-trips the same JSON shape.
        string dataToUpload = JsonConvert.SerializeObject(data, Formatting.None);
        FirebaseDatabase.DefaultInstance
        .RootReference.Child("users").Child(GetUserID())
        .SetRawJsonValueAsync(dataToUpload).ContinueWith(task =>
        {
            if (HasTaskSuccessful(task))
            {
                Debug.Log("FirebaseStorageService - Upload User Data - DONE");
            }
            else
            {
                Debug.LogError("FirebaseStorageService - Upload User Data - FAILED!");
            }
        });
    }

    /// <summary>
    /// Deletes only "users/{uid}"; the user's "rewards" node is left in place.
    /// </summary>
    public void RemoveUserData()
    {
        Debug.Log("FirebaseStorageService -  Removing User Data...");
        string path = string.Format("users/{0}", GetUserID());
        FirebaseDatabase.DefaultInstance
            .GetReference(path)
            .RemoveValueAsync().ContinueWith(task => {
            if(HasTaskSuccessful(task))
            {
                Debug.Log("FirebaseStorageService -  Remove User Data - DONE");
            }
            else
            {
                Debug.Log("FirebaseStorageService - Remove User Data failed!");
            }
        });
    }

    /// <summary>
    /// Success means the task ran to completion with no cancellation, fault or attached exception.
    /// </summary>
    public bool HasTaskSuccessful(Task task)
    {
        return task.IsCompleted && !task.IsCanceled && !task.IsFaulted && task.Exception == null;
    }

    /// <summary>
    /// With no user or an empty user ID, this logs an error and returns the literal "failed", so
    /// every path built from it then points at a node named "failed".
    /// </summary>
    private string GetUserID()
    {
        if ((firebaseUser == null) || string.IsNullOrEmpty(firebaseUser.UserId)) {
            Debug.LogError("FirebaseStorageService - Failed to retrieve user id");
            return "failed";
        }
        return firebaseUser.UserId;
    }

    public IStorageData CreateEmptyData()
    {
        return new FirebaseStorageData();
    }
}
