/*
 * Decides at startup whether the local save or the remote save wins, then loads the main menu.
 * CheckRemoteDiff stops early without a signed-in user. Otherwise it fetches the stored device ID
 * and keeps local data when that ID is null or matches this device; when it differs, it shows a
 * RemoteDiffMenu whose buttons lead to OnLocalDataSelected or OnRemoteDataSelected. A choice that
 * reaches storage ends by uploading, starting the remote time checker and loading MainMenu, and
 * sets the static userDataSynchroned flag read through HasUserDataSynchroned. Static fields make
 * the startup check run once per process and let focus changes re-run it after a long absence.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoteDiffResolver : MonoBehaviour
{
    /// <summary>
    /// Static, so when this object appears again in a later scene, Start skips the check.
    /// </summary>
    static bool runBefore = false;
    public static bool userDataSynchroned = false;
    /// <summary>
    /// Starts as DateTime.MinValue, so until a pause or a focus loss stores a time, any focus gain
    /// sees a gap far above 900 seconds.
    /// </summary>
    private static DateTime previousDate;

    private void Start()
    {

        if (runBefore == false)
        {
            CheckRemoteDiff();
        }

        runBefore = true;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // 900 seconds is 15 minutes; shorter absences skip both the recheck and the rewards
            // pull.
            if (System.DateTime.Now.Subtract(previousDate).TotalSeconds > 900.0d)
            {
                Debug.Log("RemoteDiffResolver - Checking Remote Diff after on focus. " + System.DateTime.Now.Subtract(previousDate).TotalSeconds);
                CheckRemoteDiff();
                RewardsManager.Instance.PullRewardsData();
            }
        }
        else
        {
            // Focus loss and pause both store the time; whichever of the two comes later is the
            // one measured.
            previousDate = System.DateTime.Now;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Debug.Log("RemoteDiffResolver - Paused");
            previousDate = System.DateTime.Now;
        }
    }

    public void CheckRemoteDiff()
    {
        // Cleared before the checks, so an early return leaves it false and HasUserDataSynchroned
        // reports false until a choice completes.
        userDataSynchroned = false;
        Debug.Log("RemoteDiffResolver - userDataSynchroned: " + userDataSynchroned);

        var firebaseAuthentication = GarnorexFirebaseAuthentication.GetInstance();
        // && binds tighter than ||, so the auth instance counts only when it exists; with no
        // instance the outcome rests on SaveManager.HasSignedIn alone.
        if (firebaseAuthentication != null && !firebaseAuthentication.HasUserInfo() || !SaveManager.HasSignedIn())
        {
            Debug.Log("RemoteDiffResolver - Could not resolve diff with remote. (No authenticated user.)");
            return;
        }

        if (SaveManager.HasStorageService())
        {
            // Try receiving the remote data first
            IStorageService remoteStorage = SaveManager.GetStorageService();

            remoteStorage.RetrieveDeviceID((deviceID) =>
            {
                Debug.Log("RemoteDiffResolver - Before Upload - Has DeviceID: " + deviceID);
                Debug.Log("RemoteDiffResolver - Before Upload - Device IDs are equal: " + SaveManager.GetDeviceID().Equals(deviceID));

                // A null remote device ID counts as a match, so local data is kept and uploaded.
                if (deviceID == null || SaveManager.GetDeviceID().Equals(deviceID))
                {
                    OnLocalDataSelected();
                }
                else
                {
                    Garnorex.Analytics.AnalyticsBroadcaster.LogCustomEvent("Device_Changed", "To_Android");
                    // Request remote data summary in order to have the user pick one
                    remoteStorage.RetrieveSummary((summaryData) =>
                    {
                        // The summary arrives before the menu is built; the remote listener
                        // captures it and passes it to OnRemoteDataSelected.
                        var remoteDiffMenu = (RemoteDiffMenu)FindObjectOfType<MenuSystem>().GetScreen("RemoteDiff");
                        remoteDiffMenu.Reset();
                        remoteDiffMenu.OnLocalSelected.AddListener(() => OnLocalDataSelected());
                        remoteDiffMenu.OnRemoteSelected.AddListener(() => OnRemoteDataSelected(summaryData));
                        remoteDiffMenu.SetSummary(summaryData);
                        FindObjectOfType<MenuSystem>().ShowScreen(remoteDiffMenu);
                    });
                }
            });
        }
        else
        {
            Debug.LogError("RemoteDiffResolver - Does not have storage service yet!");
        }
    }

    private void OnLocalDataSelected()
    {
        userDataSynchroned = true;
        Debug.Log("RemoteDiffResolver - userDataSynchroned: " + userDataSynchroned);

        SaveManager.UploadUserData();
        SaveManager.StartRemoteTimeChecker();
        SceneManager.LoadScene("MainMenu");
    }

    private void OnRemoteDataSelected(int[] summaryData)
    {
        if (SaveManager.HasStorageService())
        {
            IStorageService remoteStorage = SaveManager.GetStorageService();
            remoteStorage.RetrieveUserData((IStorageData userData) =>
            {
                // A null result falls back to uploading the local data, which is then uploaded a
                // second time below.
                if (userData == null)
                {
                    Debug.Log("RemoteDiffResolver - User data is missing or failed!");
                    SaveManager.UploadUserData();
                }
                else
                {
                    // Override the local data with the acquired remote data
                    SaveManager.OverrideUserData(userData);

                    Debug.Log("RemoteDiffResolver - Retrieve from remote has succeeded.");
                }

                userDataSynchroned = true;
                Debug.Log("RemoteDiffResolver - userDataSynchroned: " + userDataSynchroned);

                // Upload again so that the remote data = local data and the save version is up to date
                SaveManager.UploadUserData();

                SaveManager.StartRemoteTimeChecker();
                SceneManager.LoadScene("MainMenu");
            });
        }
        else
        {
            // Without a storage service nothing is retrieved or uploaded and userDataSynchroned
            // stays false, but the main menu still loads.
            Debug.LogError("RemoteDiffResolver - Does not have storage service yet!");
            SceneManager.LoadScene("MainMenu");
        }
    }

    public static bool HasUserDataSynchroned()
    {
        return userDataSynchroned;
    }
}
