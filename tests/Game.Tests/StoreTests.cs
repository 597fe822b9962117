/*
 * Opens the store window from buttons on the main screen and checks which tab is shown. Also
 * checks that the special tab's campaign item appears only while the current time lies between the
 * campaign's start and end dates. Each test resets the engine and builds the main menu itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The store window's tabs and its timed campaign.
/// </summary>
public class StoreTests
{
    private const string Tabs = "MenuCanvas/InAppMenu/Tabs/";
    /// <summary>
    /// The campaign's item, whose texts, sprite and timer the campaign test reads.
    /// </summary>
    private const string Item = Tabs + "SpecialTab/Campaign/PromotionItem";

    [Fact]
    public void AStoreButtonOpensTheStoreOnItsTabAlone()
    {
        TestScene.Reset();
        MainMenuScene scene = MainMenuScene.Build();
        EngineHost.Step();

        Assert.False(scene.IsShown("MenuCanvas/InAppMenu"));

        scene.Press("MenuCanvas/MainScreen/DiamondsStoreButton");

        Assert.True(scene.IsShown("MenuCanvas/InAppMenu"));
        Assert.True(scene.IsShown(Tabs + "DiamondsTab"));
        Assert.False(scene.IsShown(Tabs + "CoinsTab"));
        Assert.False(scene.IsShown(Tabs + "SpecialTab"));

        // The player picks another tab and closes the store; its button opens it on its tab again.
        scene.Get<Toggle>("MenuCanvas/InAppMenu/Toggles/CoinsToggle").isOn = true;
        Assert.True(scene.IsShown(Tabs + "CoinsTab"));
        // The store is closed with no delay, so the reopen below starts from a closed window.
        scene.MenuSystem.GoBack(0f);
        Assert.False(scene.IsShown("MenuCanvas/InAppMenu"));
        scene.Press("MenuCanvas/MainScreen/DiamondsStoreButton");

        Assert.True(scene.IsShown(Tabs + "DiamondsTab"));
        Assert.False(scene.IsShown(Tabs + "CoinsTab"));
    }

    [Theory]
    [InlineData(-1, 2, true)]
    [InlineData(-3, -1, false)]
    public void TheCampaignItemShowsOnlyBetweenItsDates(int startDays, int endDays, bool shown)
    {
        TestScene.Reset();
        // Reset cleared the config dictionary, so this campaign config is a fresh one; the scene
        // built next reads the dates set on it.
        ProductCampaign campaign = RemoteConfigContainer.GetConfig<ProductCampaign>("campaign");
        campaign.StartDate = DateTime.Now.AddDays(startDays);
        campaign.EndDate = DateTime.Now.AddDays(endDays);
        MainMenuScene scene = MainMenuScene.Build();
        EngineHost.Step();

        scene.Press("MenuCanvas/MainScreen/SpecialStoreButton");
        EngineHost.Step();

        Assert.Equal(shown, scene.IsShown(Item));
        if (shown)
        {
            Assert.Equal("5000", scene.Get<Text>(Item + "/CoinText").text);
            Assert.Equal("50", scene.Get<Text>(Item + "/DiamondText").text);
            Assert.Same(campaign.spriteList[0], scene.Get<Image>(Item + "/ItemImage").sprite);
            // The end is 2 days after the moment it was set and a little time has passed since, so
            // the timer reads 1d 23:59 and some seconds.
            Assert.StartsWith("1d 23:59:", scene.Get<Text>(Tabs + "SpecialTab/Campaign/Timer").text);
        }
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }
}
