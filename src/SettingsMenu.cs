/*
 * Settings pop-up that handles cloud-save sign-in and sign-out and the support panel. SignIn
 * chains a Facebook login, a Firebase sign-in with the Facebook token, and a device ID lookup in
 * the storage service. With no device ID the local data is kept; otherwise the remote summary is
 * shown on the RemoteDiff screen, and the player's pick leads to OnLocalDataSelected or
 * OnRemoteDataSelected. Both of those mark the data synced, upload it, start the remote time
 * checker, mark the user signed in and load the main menu. SignOut asks for confirmation, then
 * signs out of both services and clears saved progress.
 */
using Facebook.Unity;
using Firebase.Auth;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsMenu : PopUpMenu
{
    [Header("Facebook Buttons")]
    [SerializeField]
    public Button FacebookSignInButton;

    [SerializeField]
    public Button FacebookSignOutButton;

    [Header("Loading")]
    [SerializeField]
    public GameObject LoadingScreen;

    [Header("Signout")]
    [SerializeField]
    public GameObject SignoutConfirmScreen;

    [SerializeField]
    public Button SignoutConfirmButton;

    [Header("Support Manager")]
    public SupportManager supportManager;
    public GameObject rightPanel;
    public SendEmail sendMail;

    private SettingsController settingsController;
    
    private GarnorexFacebook facebook;
    private GarnorexFirebaseAuthentication firebaseAuthentication;

    protected override void Awake()
    {
        base.Awake();
        // Looked up from the parent's ancestors; OnDisable calls into it without a null check, so
        // the hierarchy must contain one.
        settingsController = transform.parent.GetComponentInParent<SettingsController>();
        facebook = FindObjectOfType<GarnorexFacebook>();
        firebaseAuthentication = GarnorexFirebaseAuthentication.GetInstance();
    }
    
    public override void OnShow()
    {
        // Button visibility is recalculated each time the pop-up opens, since the sign-in state
        // may have changed in between.
        InitFacebookButton();
        SignoutConfirmScreen.SetActive(false);
    }

    public void SignIn()
    {
        // The loading screen is shown here and hidden by whichever step ends the chain: a failed
        // login, a failed Firebase sign-in, a missing storage service, the RemoteDiff screen being
        // shown, or a scene load.
        LoadingScreen.SetActive(true);

        LoginWithFacebook((result) =>
        {
            SignInWithFirebase(result.AccessToken.TokenString, () =>
            {
                if (SaveManager.HasStorageService())
                {
                    IStorageService remoteStorage = SaveManager.GetStorageService();
                    remoteStorage.RetrieveDeviceID((string deviceID) =>
                    {
                        // With no stored device ID the diff screen is skipped, and the local data
                        // is kept and uploaded.
                        if (deviceID == null)
                        {
                            Debug.Log("SettingsMenu - Skipping Remote Diff Selection (No device ID found)");
                            OnLocalDataSelected();

                            return;
                        }

                        remoteStorage.RetrieveSummary((int[] summaryData) =>
                        {
                            // The cast assumes the screen registered as RemoteDiff is a
                            // RemoteDiffMenu; if it is not, an InvalidCastException is thrown.
                            RemoteDiffMenu remoteDiffMenu = (RemoteDiffMenu)(FindObjectOfType<MenuSystem>().GetScreen("RemoteDiff"));

                            // Clean all listeners
                            remoteDiffMenu.Reset();

                            // Add new listeners
                            remoteDiffMenu.OnLocalSelected.AddListener(() =>
                            {
                                OnLocalDataSelected();
                            });
                            remoteDiffMenu.OnRemoteSelected.AddListener(() =>
                            {
                                OnRemoteDataSelected();
                            });

                            remoteDiffMenu.SetSummary(summaryData);

                            LoadingScreen.SetActive(false);
                            FindObjectOfType<MenuSystem>().ShowScreen(remoteDiffMenu);
                        });
                    });
                }
                else
                {
                    LoadingScreen.SetActive(false);
                    Debug.LogError("SettingsMenu - Does not have storage service yet!");
                }
            });
        });
    }

    private void LoginWithFacebook(Action<ILoginResult> onSuccess = null)
    {
        facebook.Login((result) =>
        {
            Debug.Log(
                string.Format(
                    "SettingsMenu -  Facebook login (logged in: {0}), Result: {1}",
                    facebook.HasLoggedIn(),
                    result.RawResult));

            // Success is judged by the login state rather than the result object, so a result that
            // leaves no login only hides the loading screen.
            if (facebook.HasLoggedIn())
            {
                if (onSuccess != null)
                    onSuccess.Invoke(result);
            }
            else
            {
                LoadingScreen.SetActive(false);
                Debug.LogWarning("SettingsMenu -  Failed facebook login.");
            }
        });
    }

    private void SignInWithFirebase(string tokenString, Action onSuccess = null)
    {
        firebaseAuthentication.SigninWithFacebook(
            tokenString,
            (firebaseResult) =>
            {
                // A null result is the failure signal; on success the user ID is logged and the
                // chain continues.
                if (firebaseResult == null)
                {
                    LoadingScreen.SetActive(false);
                    Debug.LogError("SettingsMenu -  Failed to sign in with Firebase");
                }
                else
                {
                    Debug.Log("SettingsMenu -  Firebase sign in success");
                    Debug.Log(string.Format("SettingsMenu -  Firebase User ID: {0}", firebaseResult.User.UserId));

                    if (onSuccess != null)
                        onSuccess.Invoke();
                }
            });
    }


    /// <summary>
    /// Runs from the diff screen or directly when no remote device ID exists; the scene load ends
    /// the settings flow.
    /// </summary>
    private void OnLocalDataSelected()
    {
        // Mark data synchronized
        RemoteDiffResolver.userDataSynchroned = true;

        // Upload to current local data to remote
        SaveManager.UploadUserData();

        // Save
        SaveManager.StartRemoteTimeChecker();
        SaveManager.SetSignedIn(true);

        // Navigate to main menu
        SceneManager.LoadScene("MainMenu");
    }

    private void OnRemoteDataSelected()
    {
        if (SaveManager.HasStorageService())
        {
            IStorageService storageService = SaveManager.GetStorageService();
            storageService.RetrieveUserData((IStorageData userData) =>
            {
                // When retrieval returns nothing, the local data is uploaded and the flow
                // continues as if local had been picked, so sign-in still completes.
                if (userData == null)
                {
                    Debug.Log("SettingsMenu - User data is missing or failed!");
                    SaveManager.UploadUserData();
                }
                else
                {
                    // Override local data with users' remote data
                    SaveManager.OverrideUserData(userData);
                    Debug.Log("SettingsMenu - Retrieve from remote has succeeded.");
                }

                // Mark data synchronized
                RemoteDiffResolver.userDataSynchroned = true;

                // Save
                SaveManager.UploadUserData();
                SaveManager.StartRemoteTimeChecker();
                SaveManager.SetSignedIn(true);

                // Navigate to main menu
                SceneManager.LoadScene("MainMenu");
            });
        }
        else
        {
            // Without a storage service the main menu still loads, and the signed-in flag is left
            // unchanged.
            Debug.LogError("SettingsMenu - Does not have storage service yet!");
            SceneManager.LoadScene("MainMenu");
        }
    }
    
    private void InitFacebookButton()
    {
        // With cloud save off, the right panel and both Facebook buttons are hidden; with it on,
        // exactly one of sign-in or sign-out shows, depending on whether Firebase has user info.
        // Support visibility follows the sign-in state alone.
        GeneralConfig config = RemoteConfigContainer.GetConfig<GeneralConfig>("general");
        bool isEnabled = config.CloudSaveEnabled;

        bool isSignedIn = firebaseAuthentication != null && firebaseAuthentication.HasUserInfo();

        rightPanel.SetActive(isEnabled);
        FacebookSignInButton.gameObject.SetActive(isEnabled && !isSignedIn);
        FacebookSignOutButton.gameObject.SetActive(isEnabled && isSignedIn);
        ShowAndHideSupport(isSignedIn);
    }

    public void SignOut()
    {
		SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);

		// The actual sign-out runs only after the confirm button is pressed; RemoveUserProgress
		// clears local progress before the main menu loads.
		ShowSignoutConfirm(() =>
        {
            GarnorexFacebook _facebook = FindObjectOfType<GarnorexFacebook>();
            GarnorexFirebaseAuthentication _firebaseAuth = GarnorexFirebaseAuthentication.GetInstance();

            _firebaseAuth.SignOut();
            _facebook.SignOut();

            SaveManager.SetSignedIn(false);
            SaveManager.RemoveUserProgress();

            SceneManager.LoadScene("MainMenu");
        });
    }

    public void ShowSignoutConfirm(Action onConfirm)
    {
        SignoutConfirmScreen.SetActive(true);

        // Old listeners are removed so that repeated openings do not also run earlier confirm
        // actions.
        SignoutConfirmButton.onClick.RemoveAllListeners();
        SignoutConfirmButton.onClick.AddListener(() =>
        {
            onConfirm();
        });
    }

    private void OnDisable()
    {
        // Slider settings are saved only once the controller reports it has been set up.
        if(settingsController.Instantiated)
        {
            settingsController.SaveSliderSettings();
        }
    }

    private void ShowAndHideSupport(bool condition)
    {
        // The support panel is shown only when signed in, and it is then filled with the Firebase
        // user ID for the email and for the on-screen ID text.
        supportManager.gameObject.SetActive(condition);
        if (condition)
        {
            GarnorexFirebaseAuthentication firebaseAuthentication = GarnorexFirebaseAuthentication.GetInstance();
            sendMail.FirebaseID = firebaseAuthentication.GetUserInfo().UserId;
            supportManager.UserIDText.text = firebaseAuthentication.GetUserInfo().UserId;
        }
    }
}
