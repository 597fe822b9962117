/*
 * Checks the end of a level: counting up the results screen, updating the save and achievements,
 * the level-up popup, the ad-based coin doubling with its network-time fallback, and restart.
 * Build creates a level scene and passes AddEndParts as the build callback. AddEndParts adds the
 * objects the end screens look up by path and wires the double-coin button to the results menu and
 * the no-internet popup. EndLevel starts level 0 and fills the controller's counters with fixed
 * earnings, stars and served customers. It then runs EndOfTheGame and advances 0.6 s. The tests
 * then advance time further and assert on the save, the UI and the log lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using Xunit;

public class LevelEndTests
{
    /// <summary>
    /// This is the total for every ended level: EndLevel splits it into 120 in-game coins plus 30
    /// in tips.
    /// </summary>
    private const int Earnings = 150;

    /// <summary>
    /// The level scene with what the end of a level reaches: the results screen, the level-up
    /// popup, the top bar and the achievements.
    /// </summary>
    private sealed class EndScene
    {
        public LevelScene Level;
        public GameObject RestartScreen;
        public RestartMenu Results;
        public StarManager Stars;
        public DoubleCoinButton DoubleCoin;
        public PopUpMenu NoInternet;
        public LevelUpPopup LevelUp;
        /// <summary>
        /// Records HasLoadedBefore at the moment the achievement manager's load listener runs.
        /// </summary>
        public bool LoadedBeforeListener;

        /// <summary>
        /// Reads a text under the results window's horizontal container, for example
        /// "TotalContainer/InfoBoxTotal/ValueText" for the total earnings.
        /// </summary>
        public Text Value(string path)
        {
            return RestartScreen.transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/" + path).GetComponent<Text>();
        }

        public Button Navigation<T>() where T : ButtonType
        {
            // Single throws unless exactly one navigation button carries a T, so each button-type
            // component must sit on only one button.
            return Results.navigationButtons.Single(button => button.GetComponent<T>() != null);
        }
    }

    private static EndScene Build()
    {
        EndScene scene = new EndScene();
        // LevelScene.Build calls AddEndParts with the level being built; the true argument lets
        // the inactive level-up popup be found.
        LevelScene.Build(level => AddEndParts(scene, level), 1);
        scene.LevelUp = scene.Level.MenuSystem.GetComponentInChildren<LevelUpPopup>(true);
        return scene;
    }

    private static void AddEndParts(EndScene scene, LevelScene level)
    {
        scene.Level = level;
        Transform canvas = level.MenuSystem.transform;
        canvas.GetComponent<ParticleManager>().ConfettiParticle = TestScene.Add<ParticleSystem>("Confetti", canvas);

        scene.RestartScreen = canvas.Find("RestartMenu").gameObject;
        // The text components go at the exact paths that Value and the results screen read from.
        Transform vertical = TestScene.At(scene.RestartScreen.transform, "RestartWindow/VerticalContainer").transform;
        foreach (string path in new[] { "EarnTipContainer/InfoBoxEarnings/ValueText", "EarnTipContainer/InfoBoxTips/ValueText", "TotalContainer/InfoBoxTotal/ValueText",
            "InfoBoxCustomers/ServedCustomer/CustomerText", "InfoBoxCustomers/LostCustomer/CustomerText" })
        {
            TestScene.At(vertical, "HorizontalContainer/" + path).AddComponent<Text>();
        }
        TestScene.At(vertical, "RedRibbon").AddComponent<Image>();
        TestScene.At(vertical, "RedRibbon/LevelText").AddComponent<Text>();
        scene.Stars = TestScene.Add<StarManager>("Stars", vertical);
        // The star tests expect these three images to be active in order, up to the star count.
        for (int i = 0; i < 3; i++)
        {
            TestScene.Add<Image>("Star" + i, scene.Stars.transform);
        }
        scene.NoInternet = TestScene.Add<PopUpMenu>("NoInternetPopupMenu", canvas);

        GameObject doubleCoin = TestScene.Add("DoubleCoinButton", vertical);
        // The button starts hidden: the ad test expects it to be shown once an ad is ready, and
        // the two-star test expects it to stay hidden.
        doubleCoin.SetActive(false);
        scene.DoubleCoin = doubleCoin.AddComponent<DoubleCoinButton>();
        doubleCoin.AddComponent<Button>().onClick.AddListener(scene.DoubleCoin.ClaimReward);
        scene.DoubleCoin.consumeDurationSeconds = 5f;
        scene.DoubleCoin.coinAddDurationSeconds = 0.5f;
        scene.DoubleCoin.stampDurationSeconds = 0.3f;
        scene.DoubleCoin.barFillImage = TestScene.Add<Image>("Bar", doubleCoin.transform);
        scene.DoubleCoin.times2Text = TestScene.Add<RectTransform>("Times2", doubleCoin.transform).gameObject;
        scene.DoubleCoin.totalEarnText = scene.Value("TotalContainer/InfoBoxTotal/ValueText");
        scene.DoubleCoin.noInternetPopup = scene.NoInternet;

        scene.Results = scene.RestartScreen.AddComponent<RestartMenu>();
        scene.DoubleCoin.restartMenu = scene.Results;
        scene.Results.doubleCoinButton = doubleCoin.GetComponent<Button>();
        scene.Results.times2Icon = TestScene.Add("Times2Icon", vertical);
        scene.Results.navigationButtons = new List<Button>
        {
            TestScene.Add<Button>("RestartButton", vertical), TestScene.Add<Button>("MainMenuButton", vertical), TestScene.Add<Button>("NextLevelButton", vertical)
        };
        // Only these marker components tell the three navigation buttons apart, and Navigation<T>
        // searches for them.
        scene.Results.navigationButtons[0].gameObject.AddComponent<RestartButton>();
        scene.Results.navigationButtons[1].gameObject.AddComponent<MainMenuButton>();
        scene.Results.navigationButtons[2].gameObject.AddComponent<GoToNextLevelButton>();

        AchievementManager achievements = TestScene.Add<AchievementManager>("AchievementManager", level.Root.transform);
        // The flag is set only when the manager notifies its load listeners.
        achievements.RegisterOnLoadListener(() => scene.LoadedBeforeListener = achievements.HasLoadedBefore);
    }

    /// <summary>
    /// Plays level 1 and ends it with the given stars and earnings as its customers left them.
    /// </summary>
    private static EndScene EndLevel(int stars, int served = 2)
    {
        EndScene scene = Build();
        GamePlayController controller = scene.Level.Controller;
        scene.Level.StartLevel(0);
        // 120 in-game plus 30 tip coins make the 150 total, and the results screen is expected to
        // show 120, 30 and 150.
        controller.InGameEarnings = Earnings - 30;
        controller.TipEarnings = 30;
        controller.TotalEarnings = Earnings;
        // Served defaults to 2, so the lost customers come out as TotalCustomers minus 2.
        controller.CustomersServed = served;
        controller.FinalStarCount = stars;
        EngineHost.Run(controller.EndOfTheGame);
        EngineHost.Advance(0.6f);
        return scene;
    }

    [Fact]
    public void ALevelEndedWithTwoStarsSavesItsResultsAndCountsThemUp()
    {
        TestScene.Reset();
        // The stored progress of 5 served and 3 taps lets the test check that the level's 2 served
        // customers add on (5 + 2 = 7) while the tap count stays at 3.
        SaveManager.SaveAchievements("Map01", new AchievementContainer { Progress = { { "served", 5 }, { "tap", 3 } } });
        EndScene scene = EndLevel(2);
        GamePlayController controller = scene.Level.Controller;

        Assert.True(scene.RestartScreen.activeSelf);
        Assert.Equal(Earnings, SaveManager.GetCoinCount());
        // The first slot holds the stars of level 0, which is the level EndLevel starts.
        Assert.Equal(2, SaveManager.GetLevelUnlockInfo("Map01").LevelStars[0]);
        MapInfo mapInfo = SaveManager.GetMapInfo("Map01", "main");
        Assert.Equal((1, 2, 2, Earnings), (mapInfo.CompletedLevelCount, mapInfo.TotalStarCount, mapInfo.TotalServedCustomers, mapInfo.EarnedMoney));
        Assert.Equal(1, CommonDataManager.Instance.CommonProgressInfo.CompletedLevelCounts[0]);
        Assert.Contains(EngineHost.LogLines, line => line.Contains("Level_End") && line.Contains("Map01_Level01"));

        // The achievements were loaded before the level menu's listener ran, and move on from the
        // saved progress.
        Assert.True(scene.LoadedBeforeListener);
        Dictionary<string, int> progress = SaveManager.GetAchievements("Map01").Progress;
        // completedlevels goes from unset to 1, and nonserved counts every customer who was not
        // served.
        Assert.Equal((7, controller.TotalCustomers - 2, 1, 3), (progress["served"], progress["nonserved"], progress["completedlevels"], progress["tap"]));
        Assert.Null(SaveManager.GetAchievements("Map02"));

        // The navigation buttons stay disabled while the results count up; after the 4 s advance
        // they are expected to be interactable.
        Assert.False(scene.Results.navigationButtons[0].interactable);
        EngineHost.Advance(4f);
        Assert.Equal("120", scene.Value("EarnTipContainer/InfoBoxEarnings/ValueText").text);
        Assert.Equal("30", scene.Value("EarnTipContainer/InfoBoxTips/ValueText").text);
        Assert.Equal(Earnings.ToString(), scene.Value("TotalContainer/InfoBoxTotal/ValueText").text);
        // The coin counting sound is expected to have been stopped by the time the count is
        // finished.
        Assert.Contains(SoundManagerWwise.coin_calculation, AkSoundEngine.StoppedEvents);
        Assert.Equal((controller.TotalCustomers - 2).ToString(), scene.Value("InfoBoxCustomers/LostCustomer/CustomerText").text);
        Assert.Equal(new[] { true, true, false }, scene.Stars.GetComponentsInChildren<Image>(true).Select(star => star.gameObject.activeSelf));
        Assert.True(scene.Results.navigationButtons.All(button => button.interactable));
        Assert.False(scene.DoubleCoin.gameObject.activeSelf);
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));

        // After 0.6 s, next level is expected to open the upgrade menu rather than load a scene.
        scene.Navigation<GoToNextLevelButton>().onClick.Invoke();
        EngineHost.Advance(0.6f);
        Assert.True(scene.Level.MenuSystem.GetScreen("UpgradeMenu").gameObject.activeSelf);
    }

    [Fact]
    public void AFailedLevelDarkensTheRibbonAndShowsNoStar()
    {
        TestScene.Reset();
        // Zero stars and zero served customers make a failed level.
        EndScene scene = EndLevel(0, 0);

        EngineHost.Advance(3f);
        // Even with zero stars, the first level's slot is expected to hold 1.
        Assert.Equal(1, SaveManager.GetLevelUnlockInfo("Map01").LevelStars[0]);
        // The ribbon is expected to turn dark grey, 70 on each colour channel with full alpha.
        Assert.Equal(new Color32(70, 70, 70, 255), (Color32)scene.RestartScreen.transform.Find("RestartWindow/VerticalContainer/RedRibbon").GetComponent<Image>().color);
        Assert.All(scene.Stars.GetComponentsInChildren<Image>(true), star => Assert.False(star.gameObject.activeSelf));
    }

    [Fact]
    public void ATipThatPassesTheExperienceGoalRaisesTheLevelAndTheLevelEndShowsItsRewards()
    {
        TestScene.Reset();
        // 15 stored points plus the 6 points from a 20-coin tip make 21, which passes level 1's
        // goal of 20 and leaves 1 point on level 2 (21 − 20 = 1).
        SaveManager.SetExperiencePoints(15);
        EndScene scene = Build();
        scene.Level.StartLevel(0);
        EngineHost.Advance(1.5f);
        // After 1.5 s a customer is seated; serving them a plate with a kebab leaves a tip on the
        // seat's tip cell 1.5 s later.
        CustomerCell seat = scene.Level.TakenSeat();
        LevelScene.Drag(scene.Level.PlateWithKebab(), seat);
        EngineHost.Advance(1.5f);

        // The 20 coins of the tip give 6 points, past level 1's goal of 20; its reward is 100
        // coins and 2 diamonds.
        LevelScene.Tap(seat.TipCell);
        // Right after the tap, the save holds only the reward's 100 coins and 2 diamonds; the
        // tip's 20 coins are not counted yet.
        Assert.Equal((2, 1, 100, 2), (SaveManager.GetExperienceLevel(), SaveManager.GetExperiencePoints(), SaveManager.GetCoinCount(), SaveManager.GetDiamondCount()));

        // The other customers leave unserved and the level ends when its time is up.
        EngineHost.Advance(100f);
        // The level-up popup comes up in place of the results screen, and its two price texts show
        // the reward.
        Assert.True(scene.LevelUp.gameObject.activeSelf);
        Assert.False(scene.RestartScreen.activeSelf);
        Assert.Equal(new[] { "100", "2" }, scene.LevelUp.GetComponentsInChildren<PriceInfoText>().Select(text => text.GetComponent<Text>().text));

        // The popup's EndGameButton closes it and brings up the results screen.
        scene.LevelUp.GetComponentInChildren<EndGameButton>().GetComponent<Button>().onClick.Invoke();
        EngineHost.Advance(0.6f);
        Assert.True(scene.RestartScreen.activeSelf);
        Assert.False(scene.LevelUp.gameObject.activeSelf);
        // 120 is the 100-coin reward plus the level's 20 coins of earnings, which come from the
        // tip.
        Assert.Equal(120, SaveManager.GetCoinCount());
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }

    [Fact]
    public void AWatchedAdDoublesTheEarnings()
    {
        TestScene.Reset();
        EndScene scene = EndLevel(3);
        // The double-coin ad source is marked as ready with a finished result, so a claim plays
        // the ad through to its reward.
        Monetization.SetReadyForTest(GarnorexUnityAds.FindAdSourceID(GarnorexUnityAds.ShowAdSourceType.DoubleCoin), ShowResult.Finished);
        EngineHost.Advance(4f);
        Assert.True(scene.DoubleCoin.gameObject.activeSelf);

        scene.Results.doubleCoinButton.onClick.Invoke();
        EngineHost.Advance(1f);
        // Doubling 150 gives 300 coins, both in the save and in the total text; the times-two text
        // then shows and the button is no longer interactable.
        Assert.Equal(2 * Earnings, SaveManager.GetCoinCount());
        Assert.Equal((2 * Earnings).ToString(), scene.DoubleCoin.totalEarnText.text);
        Assert.True(scene.DoubleCoin.times2Text.activeSelf);
        Assert.False(scene.Results.doubleCoinButton.interactable);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WithoutAnAdTheCoinsAreGivenOnlyWhenTheNetworkTimeAnswers(bool timeSourceUp)
    {
        TestScene.Reset();
        EndScene scene = EndLevel(3);
        EngineHost.Advance(4f);

        // A port that was free a moment ago: nothing answers there unless the test listens.
        InternetTimeValidator.TimeSourceUrl = $"http://127.0.0.1:{FreePort()}/";
        using (HttpListener timeSource = new HttpListener())
        {
            if (timeSourceUp)
            {
                timeSource.Prefixes.Add(InternetTimeValidator.TimeSourceUrl);
                timeSource.Start();
                // Each request is answered with only a Date header; GetContext blocks until a
                // request comes in.
                Task.Run(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = timeSource.GetContext();
                        context.Response.Headers.Add(HttpResponseHeader.Date, "Sun, 01 Mar 2026 12:00:00 GMT");
                        context.Response.Close();
                    }
                });
            }
            // No ad is ready, so whether the coins are given depends on the time request.
            scene.Results.doubleCoinButton.onClick.Invoke();
        }
        EngineHost.Advance(1f);

        // A time source that answers doubles 150 to 300 coins. One that does not leaves 150 and
        // shows the no-internet popup. The log line names which case happened.
        Assert.Equal(timeSourceUp ? 2 * Earnings : Earnings, SaveManager.GetCoinCount());
        Assert.Equal(!timeSourceUp, scene.NoInternet.gameObject.activeSelf);
        Assert.Contains(EngineHost.LogLines, line => line.Contains(timeSourceUp ? "IsNotReady" : "NoInternet"));
    }

    [Fact]
    public void RestartStartsTheSameLevelAgainFromZero()
    {
        TestScene.Reset();
        EndScene scene = EndLevel(2);
        GamePlayController controller = scene.Level.Controller;
        EngineHost.Advance(3f);

        scene.Navigation<RestartButton>().onClick.Invoke();
        EngineHost.Step(2);
        // Restart is expected to give level id 0, a running game, zeroed counters and a time scale
        // of 1, while the 150 saved coins stay.
        Assert.Equal(0, controller.LastPlayedLevelID);
        Assert.False(controller.IsGameFinished);
        Assert.Equal((0, 0, 0), (controller.TotalEarnings, controller.CustomersServed, controller.FinalStarCount));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Earnings, SaveManager.GetCoinCount());
    }

    private static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is read from the bound endpoint and
        // released again when the listener stops.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
