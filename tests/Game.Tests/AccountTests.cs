/*
 * Drives the account flows end to end through the engine host: signing in with Facebook and then
 * Firebase from the settings popup, settling a cloud save against the local one on the RemoteDiff
 * screen, signing out, and the Facebook test panel. Each test resets the shared scene, seeds
 * SaveManager, builds the services and menus with CloudTestScene, then pumps frames with
 * EngineHost.Step, Run or Advance so sign-ins, cloud reads and writes finish before the asserts.
 * The cloud record under users/<id> holds a devID string and a sum array; the asserts read index 0
 * as the experience level, index 2 as coins and index 3 as diamonds.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// A cloud record carrying a devID other than this device's; the RemoteDiff test reads its sum
    /// back as level 6, 900 coins and 12 diamonds.
    /// </summary>
    private const string OtherDeviceSave = "{\"devID\":\"other-device\",\"sum\":[6,40,900,12]}";

    [Fact]
    public void SigningInAgainstAnEmptyCloudUploadsTheLocalSaveAndKeepsUploading()
    {
        // Reset gives a fresh scene and local save, so after the two seeds below the save holds
        // exactly 120 coins and level 3.
        TestScene.Reset();
        SaveManager.AddCoins(120);
        SaveManager.SetExperienceLevel(3);
        // AddServices creates the authentication and Facebook objects and steps two frames to set
        // them up, before the settings popup is built.
        CloudTestScene.AddServices();
        SettingsMenu settings = CloudTestScene.AddSettings();
        // One frame starts the new menu objects; signed out, the popup then shows only the sign-in
        // button and keeps the support panel hidden.
        EngineHost.Step();
        Object.FindObjectOfType<MenuSystem>().ShowPopUp(settings);
        Assert.True(settings.FacebookSignInButton.gameObject.activeSelf);
        Assert.False(settings.FacebookSignOutButton.gameObject.activeSelf);
        Assert.False(settings.supportManager.gameObject.activeSelf);

        // Run calls SignIn inside the engine loop, and the four further frames let the Facebook
        // login, the Firebase sign-in and the first upload complete.
        EngineHost.Run(settings.SignIn);
        EngineHost.Step(4);

        // The cloud path is keyed by the Firebase user ID that the sign-in produced.
        string user = "users/" + GarnorexFirebaseAuthentication.GetInstance().GetUserInfo().UserId;
        Assert.Equal("\"" + SaveManager.GetDeviceID() + "\"", CloudTestScene.GetCloud(user + "/devID"));
        // With no cloud record the local save is written as it is: level 3 at index 0, 120 coins
        // at index 2, zeros elsewhere.
        Assert.Equal("[3,0,120,0]", CloudTestScene.GetCloud(user + "/sum"));
        Assert.True(SaveManager.HasSignedIn());
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // The save keeps uploading after sign-in: 120 + 5 = 125 coins reach the cloud once 301
        // seconds pass in one-second frames.
        SaveManager.AddCoins(5);
        EngineHost.FrameTime = 1f;
        EngineHost.Advance(301f);
        Assert.Equal("[3,0,125,0]", CloudTestScene.GetCloud(user + "/sum"));
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void ACloudSaveFromAnotherDeviceChosenOnRemoteDiffReplacesTheLocalSave()
    {
        // The local save gets 50 coins, level 2 and a Map01 map entry, so replacing it can be seen
        // to overwrite or drop each of them.
        TestScene.Reset();
        SaveManager.AddCoins(50);
        SaveManager.SetExperienceLevel(2);
        SaveManager.SaveMapInfo("Map01", "main", new MapInfo());
        CloudTestScene.AddServices();
        // Signing in before the cloud is filled yields the user ID whose record is then
        // overwritten with the other device's save.
        string user = "users/" + CloudTestScene.SignIn();
        CloudTestScene.SetCloud(user, OtherDeviceSave);
        SettingsMenu settings = CloudTestScene.AddSettings();
        EngineHost.Step();

        // This time sign-in finds a record from another device, so RemoteDiff opens with the
        // loading screen hidden, showing remote 900 against local 50 coins.
        EngineHost.Run(settings.SignIn);
        EngineHost.Step(4);
        RemoteDiffMenu remoteDiff = CloudTestScene.GetRemoteDiff();
        Assert.True(remoteDiff.gameObject.activeSelf);
        Assert.False(settings.LoadingScreen.activeSelf);
        Assert.Equal("900", remoteDiff.RemoteCoin.text);
        Assert.Equal("50", remoteDiff.LocalCoin.text);

        // Picking the remote side copies its sum into the save (900 coins, 12 diamonds, level 6),
        // drops the local Map01 map info and rewrites the cloud devID to this device.
        CloudTestScene.Choose(remoteDiff.RemoteButton);
        Assert.Equal(900, SaveManager.GetCoinCount());
        Assert.Equal(12, SaveManager.GetDiamondCount());
        Assert.Equal(6, SaveManager.GetExperienceLevel());
        Assert.Null(SaveManager.GetMapInfo("Map01", "main"));
        Assert.Equal("\"" + SaveManager.GetDeviceID() + "\"", CloudTestScene.GetCloud(user + "/devID"));
        Assert.True(SaveManager.HasSignedIn());
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Run once with another device's record, where RemoteDiff opens and the player keeps the local
    /// side, and once with this device's own ID, where no screen opens; both end with the local 70
    /// coins kept and uploaded.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AtMainMenuStartTheLocalSaveIsKeptAndUploadedWhenChosenOrWrittenHere(bool otherDevice)
    {
        TestScene.Reset();
        SaveManager.AddCoins(70);
        CloudTestScene.AddServices();
        string user = "users/" + CloudTestScene.SignIn();
        CloudTestScene.SetCloud(user, otherDevice ? OtherDeviceSave : "{\"devID\":\"" + SaveManager.GetDeviceID() + "\",\"sum\":[6,40,900,12]}");
        CloudTestScene.AddSettings();
        RemoteDiffMenu remoteDiff = CloudTestScene.GetRemoteDiff();
        // The save is flagged signed in before RemoteDiffResolver is added, so its start runs on a
        // signed-in account.
        SaveManager.SetSignedIn(true);

        TestScene.Add<RemoteDiffResolver>("RemoteDiffResolver");
        // Four frames let the resolver read the cloud record and decide whether RemoteDiff is
        // needed.
        EngineHost.Step(4);
        Assert.Equal(otherDevice, remoteDiff.gameObject.activeSelf);
        if (otherDevice)
        {
            Assert.Equal("900", remoteDiff.RemoteCoin.text);
            CloudTestScene.Choose(remoteDiff.LocalButton);
        }

        Assert.Equal(70, SaveManager.GetCoinCount());
        // The level was never set, so sum starts with 1, and the local 70 coins at index 2 replace
        // the cloud's 900.
        Assert.Equal("[1,0,70,0]", CloudTestScene.GetCloud(user + "/sum"));
        Assert.Equal("\"" + SaveManager.GetDeviceID() + "\"", CloudTestScene.GetCloud(user + "/devID"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnonymousSignInAnswersNullBeforeAuthenticationIsSetUpAndAUserAfter()
    {
        TestScene.Reset();
        GarnorexFirebaseAuthentication authentication = TestScene.Add<GarnorexFirebaseAuthentication>("FirebaseAuthentication");
        string answer = "none";
        // Called on the frame the component is added, before it is set up, the callback answers
        // null at once, replacing the "none" sentinel.
        authentication.SigninAnonymouslyAsync(user => answer = user?.UserId);
        Assert.Null(answer);

        // Two frames set authentication up, so the second call signs in and answers the same user
        // ID that GetInstance reports.
        EngineHost.Step(2);
        EngineHost.Run(() => authentication.SigninAnonymouslyAsync(user => answer = user?.UserId));
        EngineHost.Step();
        Assert.Equal(GarnorexFirebaseAuthentication.GetInstance().GetUserInfo().UserId, answer);
    }

    [Fact]
    public void ConfirmingASideOnRemoteDiffGoesBackOneScreen()
    {
        TestScene.Reset();
        CloudTestScene.AddSettings();
        MenuSystem menus = Object.FindObjectOfType<MenuSystem>();
        MenuScreen shop = TestScene.Add<MenuScreen>("Shop", menus.transform);
        RemoteDiffMenu remoteDiff = CloudTestScene.GetRemoteDiff();
        EngineHost.Step();
        // Shop is shown before RemoteDiff, so going back one screen must land on Shop rather than
        // the main screen.
        menus.ShowScreen(shop);
        menus.ShowScreen(remoteDiff);

        CloudTestScene.Choose(remoteDiff.LocalButton);
        // One second covers the screen change that follows the confirm.
        EngineHost.Advance(1f);
        Assert.True(shop.gameObject.activeSelf);
        Assert.False(remoteDiff.gameObject.activeSelf);
    }

    [Fact]
    public void SigningOutRemovesTheLocalProgressAndClosingSavesTheSliders()
    {
        TestScene.Reset();
        // Seed every kind of progress the sign-out must wipe: coins, a purchased map, a referrer
        // ID and the signed-in flag.
        SaveManager.AddCoins(70);
        SaveManager.SaveIsMapPurchased("Map02", true);
        CommonDataManager.Instance.CommonProgressInfo.ReferrerID = "friend";
        SaveManager.SaveProgressInfo(CommonDataManager.Instance.CommonProgressInfo);
        SaveManager.SetSignedIn(true);
        CloudTestScene.AddServices();
        string userId = CloudTestScene.SignIn();
        SettingsMenu settings = CloudTestScene.AddSettings();
        EngineHost.Step();
        Object.FindObjectOfType<MenuSystem>().ShowPopUp(settings);
        // Signed in, the popup shows the sign-out button, and the Firebase user ID appears in the
        // support panel and as the mail sender.
        Assert.False(settings.FacebookSignInButton.gameObject.activeSelf);
        Assert.True(settings.FacebookSignOutButton.gameObject.activeSelf);
        Assert.Equal(userId, settings.supportManager.UserIDText.text);
        Assert.Equal(userId, settings.sendMail.FirebaseID);
        // A volume change made before signing out must still reach PlayerPrefs after the popup
        // closes.
        settings.GetComponentInParent<SettingsController>().MusicSlider.value = 0.25f;

        // SignOut only opens the confirmation; the account stays signed in until the confirm
        // button is pressed.
        settings.SignOut();
        Assert.True(settings.SignoutConfirmScreen.activeSelf);
        Assert.True(SaveManager.HasSignedIn());
        settings.SignoutConfirmButton.onClick.Invoke();

        // Confirming zeroes coins, clears the purchase and the referrer, signs out of both
        // Firebase and Facebook and returns to MainMenu.
        Assert.Equal(0, SaveManager.GetCoinCount());
        Assert.False(SaveManager.GetIsMapPurchased("Map02"));
        Assert.Equal("", CommonDataManager.Instance.CommonProgressInfo.ReferrerID);
        Assert.False(SaveManager.HasSignedIn());
        Assert.False(GarnorexFirebaseAuthentication.GetInstance().HasUserInfo());
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The slider value is written one frame later, under the musicVolume key.
        EngineHost.Step();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("musicVolume"));
    }

    [Fact]
    public void TheFacebookTestPanelRunsEachButtonOnTheLocalAccount()
    {
        TestScene.Reset();
        FacebookTest panel = TestScene.Add<FacebookTest>("FacebookTest");
        // The panel's Facebook manager and profile image are assigned before any of its buttons is
        // used.
        panel.facebookManager = panel.gameObject.AddComponent<FacebookManager>();
        panel.profileImage = TestScene.Add<Image>("ProfileImage", panel.transform);

        // Each button runs at once on the local account: the log lines checked below come from
        // login, the user query and the score list, and the profile image receives a sprite.
        panel.Login();
        panel.WhoAmI();
        panel.ListScores();
        Assert.NotNull(panel.profileImage.sprite);
        foreach (string line in new[] { "User has logged-in.", "User: Local Player - ID: 100000000000001", "---- SCORES ----" })
        {
            Assert.Contains(EngineHost.LogLines, logged => logged.Contains(line));
        }

        panel.LogOut();
        Assert.False(FB.IsLoggedIn);
    }
}
