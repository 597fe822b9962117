/*
 * Runs the opening logo screen: it makes sure saved data is loaded, shows the terms pop-up until
 * the player approves, then reconciles the Firebase sign-in state and fades to the next scene.
 * CheckConsentCondition gates the flow, and both it and ApproveTerms lead into
 * StartAuthentication, which always ends by starting StartCrossFadeOut. The fade coroutines share
 * fadeColor, changing only its alpha before tweening the Fader image toward it. The target scene
 * is chosen only when the fade-out tween completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Garnorex.Analytics;
using SimpleTween;

public class KebabWorldLogo : MonoBehaviour
{
    GameObject loadingText;
    GameObject termsPopUp;
    Image faderImage;
    /// <summary>
    /// Copy of the Fader image's colour taken in Awake; the fades set only its alpha and tween the
    /// image to it.
    /// </summary>
    Color fadeColor;

    GarnorexFacebook facebook;

    GarnorexFirebaseAuthentication firebaseAuthentication;

    void Awake()
    {
        facebook = FindObjectOfType<GarnorexFacebook>();
        loadingText = transform.Find("LoadingText").gameObject;
        termsPopUp = transform.Find("TermsPopUp").gameObject;
        faderImage = this.transform.Find("Fader").GetComponent<Image>();
        fadeColor = faderImage.color;

        // SaveManager has to be ready here because Start reads and updates saved data right after.
        if (!SaveManager.HasInitialized())
        {
            SaveManager.Init();
        }
    }

    void Start()
    {
        firebaseAuthentication = GarnorexFirebaseAuthentication.GetInstance();

        SaveManager.UpdateVersion();
        CheckConsentCondition();
    }

    IEnumerator StartCrossFadeIn()
    {
        // Waits one frame, then fades the overlay to alpha 0 over 3 seconds before running the
        // consent check.
        yield return null;
        fadeColor.a = 0;
        SimpleTweener.AddTween(() => faderImage.color, x => faderImage.color = x, fadeColor, 3.0f).Ease(Easing.EaseLinear)
        .OnCompleted(() =>
       {
           CheckConsentCondition();
       });
    }

    private void CheckConsentCondition()
    {
        if (SaveManager.GetTermsApprove())
        {
            // Terms are approved
            StartAuthentication();
        }
        else
        {
            AnalyticsBroadcaster.LogCustomEvent("Popup_Activated", "TermsAndConditions");
            termsPopUp.SetActive(true);
        }
    }

    private void StartAuthentication()
    {
        loadingText.SetActive(true);

        // When authentication has not initialized, the sign-in check is skipped but the scene
        // still loads below.
        if (GarnorexFirebaseAuthentication.HasInitialized())
        {
            Debug.Log("LoginMenu - HasUserInfo: " + firebaseAuthentication.HasUserInfo());
            Debug.Log("LoginMenu - HasSignedIn: " + SaveManager.HasSignedIn());
            // A session is kept only if Firebase has user info, the save says signed in and cloud
            // save is enabled; every other case signs out and clears the saved flag so both sides
            // agree.
            if (firebaseAuthentication.HasUserInfo() && SaveManager.HasSignedIn())
            {
                GeneralConfig generalConfig = RemoteConfigContainer.GetConfig<GeneralConfig>("general");
                bool allowSignIn = generalConfig.CloudSaveEnabled;
                if (allowSignIn)
                {
                    Debug.Log("LoginMenu - AutoLogin with firebase. ID: " + firebaseAuthentication.GetUserInfo().UserId);
                }
                else
                {
                    Debug.Log("LoginMenu - Cloud Save disabled! Signing out. ID: " + firebaseAuthentication.GetUserInfo().UserId);
                    // User is not null in this step, meaning it is accessible and it can be signed out.
                    // Therefore CloudSave is disabled, so signed out.
                    firebaseAuthentication.SignOut();
                    SaveManager.SetSignedIn(false);
                }
            }
            else
            {
                Debug.Log("LoginMenu - No AutoLogin");
                firebaseAuthentication.SignOut();
                SaveManager.SetSignedIn(false);
            }

        }
        StartCoroutine(StartCrossFadeOut());
    }

    public void ApproveTerms()
    {
        AnalyticsBroadcaster.LogCustomEvent("Approved", "TermsAndConditions");

        termsPopUp.SetActive(false);
        SaveManager.SetTermsApprove(true);
        StartAuthentication();
    }

    private IEnumerator StartCrossFadeOut()
    {
        // Lets the logo show for 2 seconds, then fades the overlay fully opaque over 1 second
        // before loading.
        yield return new WaitForSeconds(2f);
        fadeColor.a = 1;
        SimpleTweener.AddTween(() => faderImage.color, x => faderImage.color = x, fadeColor, 1.0f).Ease(Easing.EaseLinear)
        .OnCompleted(() =>
       {
           GeneralConfig generalConfig = RemoteConfigContainer.GetConfig<GeneralConfig>("general");
           //Check if new user
           if (CommonVariables.Instance.IsFirstOpen && generalConfig.Enabled && generalConfig.ABSecondTestVariantId >= 0)
           {
               SceneManager.LoadSceneAsync("Story");
           }
           else
           {
               SceneManager.LoadSceneAsync("MainMenu");
           }
       });
    }
}
