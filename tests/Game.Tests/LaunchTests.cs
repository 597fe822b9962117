/*
 * Runs the launch scene built by FirstScene on the engine host's simulated clock and checks where
 * it leads. The launch scene shows the terms popup on a fresh save. It holds the logo, fades, and
 * then hands off to the main menu. Under the second A/B variant, only a first open goes to the
 * story scene. A stored sign-in is kept or dropped depending on the cloud-save flag. Each test
 * begins with TestScene.Reset, and only the second test carries its save across a second Reset, by
 * restoring the persistent data path.
 */
using Firebase.Auth;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FreshSaveShowsTheTermsAndApprovingGoesOnToTheMainMenu()
    {
        TestScene.Reset();
        // Registering a builder for MainMenu gives the scene load at the end of the fade a main
        // menu controller to create.
        EngineHost.RegisterScene("MainMenu", () => TestScene.Add<MainMenuController>("MainMenuController"));
        // The state starts as something other than InMainMenu, so the final check shows that the
        // main menu changed it.
        GameStateManager.Instance.CurrentGameState = GameState.InGameMenu;
        KebabWorldLogo logo = FirstScene.Build();
        GameObject termsPopUp = logo.transform.Find("TermsPopUp").gameObject;
        // One step lets the logo start up, so the save is initialised and the popup shows because
        // the terms are not yet approved.
        EngineHost.Step();

        Assert.True(SaveManager.HasInitialized());
        Assert.True(termsPopUp.activeSelf);
        Assert.False(SaveManager.GetTermsApprove());

        termsPopUp.transform.Find("ApproveButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(termsPopUp.activeSelf);
        Assert.True(SaveManager.GetTermsApprove());
        Assert.True(logo.transform.Find("LoadingText").gameObject.activeSelf);

        // The logo stays two seconds, then the fader darkens over one.
        EngineHost.Advance(2.5f);
        // At 2.5 s the one-second fade is about halfway through, so no scene has loaded yet and
        // the fader alpha lies between 0.1 and 0.9.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.InRange(logo.transform.Find("Fader").GetComponent<Image>().color.a, 0.1f, 0.9f);
        // 2.5 + 0.6 = 3.1 s, which is past the two-second hold plus the one-second fade, so the
        // main menu is now active.
        EngineHost.Advance(0.6f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        EngineHost.Step(2);
        Assert.NotNull(Object.FindObjectOfType<GarnorexFacebook>());
        Assert.Equal(GameState.InMainMenu, GameStateManager.Instance.CurrentGameState);
        Assert.Contains("level_music0", AkSoundEngine.PostedEvents);
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void OnlyTheFirstOpenUnderTheSecondABVariantGoesOnToTheStory()
    {
        TestScene.Reset();
        SaveManager.Init();
        SaveManager.SetTermsApprove(true);
        // The variant is set again before each launch, and 3.1 s is enough for the hold and fade
        // to finish and the next scene to load.
        void LaunchUnderTheVariant()
        {
            RemoteConfigContainer.GetConfig<GeneralConfig>("general").ABSecondTestVariantId = 1;
            FirstScene.Build();
            EngineHost.Advance(3.1f);
        }

        LaunchUnderTheVariant();
        Assert.Equal("Story", SceneManager.GetActiveScene().name);

        // A level is played, then the app starts again on the same save.
        LevelScene.Build(1).StartLevel(0);
        // The folder is read before Reset and restored after it, so the relaunch reads the save
        // that the first run wrote.
        string saveFolder = Application.persistentDataPath;
        TestScene.Reset();
        EngineHost.SetPersistentDataPath(saveFolder);
        LaunchUnderTheVariant();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ApprovedSaveKeepsTheSignedInUserOnlyWhileCloudSaveIsOn(bool cloudSaveEnabled)
    {
        TestScene.Reset();
        SaveManager.Init();
        SaveManager.SetTermsApprove(true);
        SaveManager.SetSignedIn(true);
        // A user is signed in before the logo starts, so the test can see whether the logo keeps
        // or drops that user.
        FirebaseAuth.DefaultInstance.SignInAndRetrieveDataWithCredentialAsync(FacebookAuthProvider.GetCredential("facebook-token"));
        RemoteConfigContainer.GetConfig<GeneralConfig>("general").CloudSaveEnabled = cloudSaveEnabled;
        // Firebase's dependency check answers once for the app; here it has answered before the logo starts.
        EngineHost.Run(() => GarnorexFirebaseDependencyChecker.Instance.CheckAndFixDependenciesAsync(status => { }, false));
        EngineHost.Step();

        KebabWorldLogo logo = FirstScene.Build();
        EngineHost.Step();

        Assert.False(logo.transform.Find("TermsPopUp").gameObject.activeSelf);
        // With cloud save off, both the current user and the saved signed-in flag are expected to
        // be cleared; with it on, both remain.
        Assert.Equal(cloudSaveEnabled, FirebaseAuth.DefaultInstance.CurrentUser != null);
        Assert.Equal(cloudSaveEnabled, SaveManager.HasSignedIn());
        EngineHost.Advance(3.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
