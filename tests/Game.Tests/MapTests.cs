/*
 * Drives the main menu's second map button through its states and checks what the save data, the
 * popups, the top bar text and the analytics log show after each press. StartMenu prepares the
 * save state a menu test needs and builds the menu from an empty engine; the lighthouse test
 * builds its own objects instead. Time moves only through EngineHost.Step and Advance, so each
 * assertion comes after the delay the menu needs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The map buttons of the main menu, buying a map, entering it, and the lighthouse.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Path of the second map's button; Buy and Popups are paths under the map info popup it opens.
    /// </summary>
    private const string Map2 = "MenuCanvas/MainScreen/Maps/MapButton2";
    private const string Buy = "MenuCanvas/MapInfoPopup/BuyPopup/LevelWindow/MapInfoContainer/BuyButton";
    private const string Popups = "MenuCanvas/MapInfoPopup/";

    /// <summary>
    /// Resets the engine and statics, then saves Map02's ownership, experience and money, builds
    /// the menu and steps once so the first assertions see it. map2Info is saved under the "main"
    /// key only when one is given.
    /// </summary>
    private static MainMenuScene StartMenu(int experienceLevel, int coins, int diamonds, bool map2Owned = false, MapInfo map2Info = null)
    {
        TestScene.Reset();
        SaveManager.SaveIsMapPurchased("Map02", map2Owned);
        if (map2Info != null)
        {
            SaveManager.SaveMapInfo("Map02", "main", map2Info);
        }
        SaveManager.SetExperienceLevel(experienceLevel);
        SaveManager.AddCoins(coins);
        SaveManager.AddDiamonds(diamonds);
        MainMenuScene scene = MainMenuScene.Build();
        EngineHost.Step();
        return scene;
    }

    [Fact]
    public void BuyingMap2WithEnoughMoneyPaysBothSavesItAndOwnsTheIconNextTime()
    {
        // Level 3 meets Map02's experience need, so the button shows ForSale; the price asserted
        // below is 500 coins and 5 diamonds.
        MainMenuScene scene = StartMenu(3, 600, 7);
        Assert.Equal("ForSale", scene.Get<Image>(Map2).sprite.name);

        scene.Press(Map2);
        Assert.True(scene.IsShown(Popups + "BuyPopup"));
        Assert.Equal("500", scene.Get<Text>(Buy + "/PriceInfoContainer/Coin/PriceInfoText").text);
        Assert.Equal("5", scene.Get<Text>(Buy + "/PriceInfoContainer/Diamond/PriceInfoText").text);
        Assert.False(scene.IsShown(Popups + "BuyPopup/LevelWindow/MapInfoContainer/ExperienceRequired"));
        scene.Press(Buy);
        // A second of engine time passes before the balances and popups are checked.
        EngineHost.Advance(1f);

        // 600 - 500 leaves 100 coins and 7 - 5 leaves 2 diamonds.
        Assert.Equal(100, SaveManager.GetCoinCount());
        Assert.Equal(2, SaveManager.GetDiamondCount());
        Assert.True(SaveManager.GetIsMapPurchased("Map02"));
        Assert.True(scene.IsShown(Popups + "InfoPopup"));
        Assert.False(scene.IsShown(Popups + "BuyPopup"));
        Assert.Equal("100", scene.Get<Text>("TopMenu/ButtonHolder/CoinContainerButton/CoinText").text);
        // Only the coin spend is asserted in the analytics log.
        Assert.Contains("Analytics: Spend_Virtual_Currency source=Map_Purchase item=Map02 currency=Coin amount=500", EngineHost.LogLines);

        // Going back with no delay returns to the main screen, where the button now shows Owned.
        scene.MenuSystem.GoBack(0f);
        Assert.True(scene.IsShown("MenuCanvas/MainScreen"));
        Assert.Equal("Owned", scene.Get<Image>(Map2).sprite.name);
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }

    [Fact]
    public void TheMapButtonManagerNumbersAndNamesTheMapButtons()
    {
        // No money or experience is needed, since the test only reads what SetButtons writes.
        MainMenuScene scene = StartMenu(1, 0, 0);
        MapButton second = scene.Get<MapButton>(Map2);
        Text number = TestScene.Add<Text>("Number", second.transform);
        // The first button gets a Number child as well, like the second.
        TestScene.Add<Text>("Number", scene.Root.Find("MenuCanvas/MainScreen/Maps/MapButton1"));
        scene.Root.Find("MenuCanvas/MainScreen/Maps").gameObject.AddComponent<MapButtonManager>().SetButtons();

        // ItemID counts from zero while the shown number counts from one: the second button gets
        // 1, Map02 and "2".
        Assert.Equal(1, second.ItemID);
        Assert.Equal("Map02", second.ItemName);
        Assert.Equal("2", number.text);
    }

    /// <summary>
    /// Each row is one unit short of the 500-coin, 5-diamond price in a single currency, so the
    /// popup for that currency is expected.
    /// </summary>
    [Theory]
    [InlineData(499, 5, "NoCoinsPopupMenu")]
    [InlineData(500, 4, "NoDiamondPopupMenu")]
    public void BuyingWithTooLittleMoneyOpensItsPopupAndTakesNothing(int coins, int diamonds, string popup)
    {
        MainMenuScene scene = StartMenu(3, coins, diamonds);

        scene.Press(Map2);
        scene.Press(Buy);
        EngineHost.Step();

        Assert.True(scene.IsShown("MenuCanvas/" + popup));
        Assert.Equal(coins, SaveManager.GetCoinCount());
        Assert.Equal(diamonds, SaveManager.GetDiamondCount());
        Assert.False(SaveManager.GetIsMapPurchased("Map02"));
        // The buy popup stays shown along with the shortage popup.
        Assert.True(scene.IsShown(Popups + "BuyPopup"));
    }

    [Fact]
    public void AMapLockedByExperienceShowsTheExperienceNeededInsteadOfTheBuyButton()
    {
        // Level 2 is one short of the "XP 3" asserted below, so the button shows Locked even with
        // enough money.
        MainMenuScene scene = StartMenu(2, 1000, 10);
        Assert.Equal("Locked", scene.Get<Image>(Map2).sprite.name);

        scene.Press(Map2);

        Assert.True(scene.IsShown(Popups + "BuyPopup"));
        Assert.False(scene.IsShown(Buy));
        Assert.Equal("XP 3", scene.Get<Text>(Popups + "BuyPopup/LevelWindow/MapInfoContainer/ExperienceRequired/XPText").text);
        // Opening the popup logs Popup_Activated with the map's ID.
        Assert.Contains("Analytics: Popup_Activated label=MapPurchase value=1 {Map_ID=Map02}", EngineHost.LogLines);
    }

    [Fact]
    public void AnOwnedMapShowsItsInfoAndEnteringItAsksForItsSceneAfterTheDelay()
    {
        // 8 of the 12 stars of its four levels, as the end of a level saves them.
        MapInfo mapInfo = new MapInfo(4) { TotalStarCount = 8, StarCountForLevels = new[] { 1, 0, 1, 2 } };
        // Map02 is owned and given the saved star info; experience level is 1 and there is no
        // money.
        MainMenuScene scene = StartMenu(1, 0, 0, true, mapInfo);
        // With showAd set, the info popup's MovingAd text is expected to hold the ad line.
        scene.Get<MapButton>(Map2).showAd = true;

        scene.Press(Map2);
        Assert.True(scene.IsShown(Popups + "InfoPopup"));
        Assert.Equal("Try our new cheese pide with a glass of tea!", scene.Get<Text>(Popups + "InfoPopup/MapInfoContainer/ObjectSlider/MovingAd").text);
        Assert.Equal("2", scene.Get<Text>(Popups + "InfoPopup/MapInfoContainer/HorizontalContainer/NumberOfCompletedStars/StarBar3/CountText").text);
        // 8 of 12 stars is 66.7 %, shown rounded as "67 %"; it is read only after 2.1 seconds of
        // engine time.
        EngineHost.Advance(2.1f);
        Assert.Equal("67 %", scene.Get<Text>(Popups + "InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted/CompletedNumberText").text);
        scene.Press(Popups + "InfoPopup/StartButton");
        // The scene switch falls between 2.4 and 2.6 seconds after Start is pressed.
        EngineHost.Advance(2.4f);
        Assert.NotEqual("Map02", SceneManager.GetActiveScene().name);
        EngineHost.Advance(0.2f);

        Assert.Equal("Map02", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachTapOnTheLighthouseSwapsItsFlaresAndItsEventIsSentOnce()
    {
        TestScene.Reset();
        // The lighthouse is built by hand, outside the menu scene, with two flare images under
        // FlareArray.
        GameObject lightHouse = TestScene.Add("LightHouse");
        Transform flares = TestScene.Add("FlareArray", lightHouse.transform).transform;
        Image first = TestScene.Add<Image>("Flare0", flares);
        Image second = TestScene.Add<Image>("Flare1", flares);
        LightHouseEffect effect = lightHouse.AddComponent<LightHouseEffect>();
        // After one step only the first flare is enabled.
        EngineHost.Step();
        Assert.True(first.enabled && !second.enabled);

        effect.OnPointerDown(new PointerEventData(EventSystem.current));
        Assert.True(second.enabled && !first.enabled);
        effect.OnPointerDown(new PointerEventData(EventSystem.current));
        Assert.True(first.enabled && !second.enabled);
        // Two taps toggle the flares back, but the Surprise event is logged a single time.
        Assert.Single(EngineHost.LogLines, line => line == "Analytics: Surprise label=LightHouse value=1");
    }
}
