/*
 * Builds a level scene with an upgrade screen, a tap board cell and the two shortage popups, then
 * checks which upgrade entries are open and how winning a level opens more. It also checks what
 * buying an upgrade saves and changes. BuildKitchen creates the scene and returns handles to the
 * parts the tests read, and BuildUpgradeMenu lays out the children and the entry prefab the
 * upgrade list is built from. Results are read back through the save manager, the tap board's
 * TapDelta and the texts under the info box.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeMenuTests
{
    [Fact]
    public void AnEntryOpenedByTheLevelJustWonIsOpenNextTimeAndBuyingItPaysWithTheTopBarHidden()
    {
        TestScene.Reset();
        // 1000 coins cover the 150-coin tap board upgrade bought below.
        SaveManager.AddCoins(1000);
        Kitchen kitchen = BuildKitchen();
        kitchen.Scene.MenuSystem.ShowScreen("UpgradeMenu");
        // Half a second after the screen is shown, the entries exist and can be read.
        EngineHost.Advance(0.5f);

        // Sorted by the level that opens them; with only level 1 open, the side food and the tap
        // board (level 2) and Chicken (level 3) are locked.
        UpgradeObject[] entries = kitchen.Menu.GetComponentsInChildren<UpgradeObject>();
        Assert.Equal(new[] { "Food_0", "Drink_0", "Grill_0", "SideFood_0", "TapBoard_0", "Food_1" }, entries.Select(e => e.GetUpgradeName()));
        Assert.Equal(new[] { true, true, true, false, false, false }, entries.Select(e => e.GetComponent<Button>().interactable));

        // Level 1 is won with a level-up; its popup's Continue hides the top bar and leads on to
        // the results, and the next level button to the upgrade screen.
        GamePlayController controller = kitchen.Scene.Controller;
        // Starts level index 0, level 1, and sets its result: 1 star, and a level-up worth 10
        // coins and 1 diamond.
        kitchen.Scene.StartLevel(0);
        (controller.FinalStarCount, controller.LevelUpInGame, controller.LevelUpCoin, controller.LevelUpDiamond) = (1, true, 10, 1);
        // EngineHost.Run runs the end of the game, and 0.6 seconds later the Continue button is
        // pressed.
        EngineHost.Run(controller.EndOfTheGame);
        EngineHost.Advance(0.6f);
        kitchen.Scene.MenuSystem.GetComponentInChildren<EndGameButton>().GetComponent<Button>().onClick.Invoke();
        EngineHost.Advance(0.6f);
        EngineHost.Run(controller.GoToNextLevel);
        EngineHost.Advance(1f);

        Assert.False(kitchen.Scene.Menu.TopMenu.activeSelf);
        // Winning level 1 opens the two level-2 entries, SideFood_0 and TapBoard_0; Food_1 stays
        // locked.
        Assert.Equal(new[] { true, true, true, true, true, false }, entries.Select(e => e.GetComponent<Button>().interactable));
        // The last open entry, the tap board, is selected: 12 taps now, 9 next, for 150 coins.
        Assert.True(entries[4].IsOn);
        // Take(2) reads the first group's Current and Next texts, in the order BuildUpgradeMenu
        // creates them.
        Assert.Equal(new[] { "12", "9" }, Texts<UpgradeInfoText>(kitchen.Menu).Take(2));
        // PriceInfoText index 0 is the Coins text.
        Assert.Equal("150", Texts<PriceInfoText>(kitchen.Menu)[0]);
        // Before buying, TapDelta is 4.
        Assert.Equal(4, kitchen.TapBoard.TapDelta);

        // Pressing the upgrade button runs menu.UpradeButton, the listener BuildUpgradeMenu added.
        Find(kitchen.Menu, "ButtonHolder/UpgradeButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Advance(1f);

        // TapBoard_0 is saved at 2, 850 is the 1000 coins less the 150 price, and the map counts
        // one upgraded slot.
        Assert.Equal(2, SaveManager.GetMapUpgradeInfo("Map01").UpgradeValues["TapBoard_0"]);
        Assert.Equal(850, SaveManager.GetCoinCount());
        Assert.Equal(1, SaveManager.GetMapInfo("Map01", "main").UpgradedSlotCount);
        // TapDelta falls to 3 and the shown values move to 9 and 6.
        Assert.Equal(3, kitchen.TapBoard.TapDelta);
        Assert.Equal(new[] { "9", "6" }, Texts<UpgradeInfoText>(kitchen.Menu).Take(2));
        Assert.Contains(EngineHost.LogLines, line => line.Contains("Object_Upg") && line.Contains("TapBoard"));
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }

    [Fact]
    public void AnUpgradeWithoutEnoughDiamondsOrCoinsIsRefusedAndTakesNothing()
    {
        TestScene.Reset();
        SaveManager.AddCoins(1000);
        // TapBoard_0 is saved at 2 before the scene is built, so the next upgrade is its third
        // level.
        UpgradeInfo upgradeInfo = new UpgradeInfo(1, 1);
        upgradeInfo.UpgradeValues["TapBoard_0"] = 2;
        SaveManager.SaveMapUpgradeInfo("Map01", upgradeInfo);
        // Level 1 is won with 1 star and the others are not, and no diamonds are added.
        Kitchen kitchen = BuildKitchen(1, 0, 0, 0);
        kitchen.Scene.MenuSystem.ShowScreen("UpgradeMenu");
        EngineHost.Advance(0.5f);
        Button upgradeButton = Find(kitchen.Menu, "ButtonHolder/UpgradeButton").GetComponent<Button>();

        // Level 3 of the tap board costs 300 coins and 3 diamonds.
        upgradeButton.onClick.Invoke();
        EngineHost.Step();

        // 1000 coins are enough but zero diamonds are not, so the diamond popup opens and nothing
        // is spent or upgraded.
        Assert.True(kitchen.NoDiamond.activeSelf);
        Assert.False(kitchen.NoCoins.activeSelf);
        Assert.Equal(1000, SaveManager.GetCoinCount());
        Assert.Equal(2, SaveManager.GetMapUpgradeInfo("Map01").UpgradeValues["TapBoard_0"]);
        Assert.Equal(3, kitchen.TapBoard.TapDelta);

        // With no coins left and still no diamonds, the coin popup opens.
        SaveManager.DecreaseCoins(1000);
        upgradeButton.onClick.Invoke();
        EngineHost.Step();
        Assert.True(kitchen.NoCoins.activeSelf);
    }

    /// <summary>
    /// Handles to the objects the tests read, filled in while the scene is built.
    /// </summary>
    private class Kitchen
    {
        public LevelScene Scene;
        public UpgradeMenu Menu;
        public TapBoardCell TapBoard;
        public GameObject NoCoins;
        public GameObject NoDiamond;
    }

    /// <summary>
    /// The level with what an upgrade reaches besides it: the upgrade screen, the popups that
    /// refuse, and a tap board in the kitchen.
    /// </summary>
    private static Kitchen BuildKitchen(params int[] levelStars)
    {
        // The fields are set in the callback handed to LevelScene.Build, and levelStars is passed
        // through to it.
        Kitchen kitchen = new Kitchen();
        kitchen.Scene = LevelScene.Build(scene =>
        {
            kitchen.NoCoins = TestScene.Add<PopUpMenu>("NoCoinsPopupMenu", scene.MenuSystem.transform).gameObject;
            kitchen.NoDiamond = TestScene.Add<PopUpMenu>("NoDiamondPopupMenu", scene.MenuSystem.transform).gameObject;
            kitchen.TapBoard = scene.Cell<TapBoardCell>("TapBoard", new Vector3(400, 250, 0));
            // Ties the cell to the TapBoard_0 upgrade, whose level sets its TapDelta.
            kitchen.TapBoard.slotType = SlotType.TapBoard_0;
            // The upgrade list goes on the menu system's Upgrade holder.
            kitchen.Menu = BuildUpgradeMenu(scene.MenuSystem.transform.Find("Upgrade"));
        }, levelStars);
        return kitchen;
    }

    /// <summary>
    /// The upgrade list on the holder of the upgrade screen, with the children UpgradeMenu finds
    /// by name and an entry prefab.
    /// </summary>
    private static UpgradeMenu BuildUpgradeMenu(Transform holder)
    {
        GameObject entry = TestScene.Add("UpgradeObject");
        // Each entry is 300 by 100 and carries a Button, read for interactable, and an
        // UpgradeObject.
        entry.AddComponent<RectTransform>().sizeDelta = new Vector2(300f, 100f);
        entry.AddComponent<Button>();
        entry.AddComponent<UpgradeObject>();
        Transform stars = TestScene.Add("StarGroup", entry.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            // Three stars, each with a StarActive child that starts inactive.
            TestScene.Add("StarActive", TestScene.Add("Star", stars).transform).SetActive(false);
        }
        // Loading the resource path Prefabs/UpgradeObject returns this entry.
        EngineHost.RegisterResource("Prefabs/UpgradeObject", entry);

        Transform window = TestScene.Add("UpgradeWindow", holder.Find("UpgradeMenu")).transform;
        GameObject list = TestScene.Add("Content", TestScene.Add<ScrollRectController>("Scroll", window).transform);
        list.AddComponent<RectTransform>();
        list.AddComponent<GarnorexToggleGroup>();
        // The list is the scroll controller's content and also carries a GarnorexToggleGroup.
        list.transform.parent.GetComponent<ScrollRectController>().content = list.GetComponent<RectTransform>();

        Transform infoBox = TestScene.Add("InfoBox", window).transform;
        Transform infoArea = TestScene.Add("UpgradeInfoArea", infoBox).transform;
        // Two info groups, each with a header and Current and Next texts; Texts reads them in this
        // order, group 0 first.
        for (int group = 0; group < 2; group++)
        {
            Transform row = TestScene.Add("Group", infoArea).transform;
            TestScene.Add<Text>("Header", row).gameObject.AddComponent<UpgradeInfoHeader>();
            TestScene.Add<Text>("Text", TestScene.Add("Current", row).transform).gameObject.AddComponent<UpgradeInfoText>();
            TestScene.Add<Text>("Text", TestScene.Add("Next", row).transform).gameObject.AddComponent<UpgradeInfoText>();
        }
        // The upgrade button sits under ButtonHolder, the path Find uses, and its price area holds
        // the Coins text and then the Diamonds text.
        Transform upgradeButton = TestScene.Add<Button>("UpgradeButton", TestScene.Add("ButtonHolder", infoBox).transform).transform;
        Transform priceArea = TestScene.Add("PriceInfoArea", upgradeButton).transform;
        TestScene.Add<Text>("Text", TestScene.Add("Coins", priceArea).transform).gameObject.AddComponent<PriceInfoText>();
        TestScene.Add<Text>("Text", TestScene.Add("Diamonds", priceArea).transform).gameObject.AddComponent<PriceInfoText>();
        Transform horizontal = TestScene.Add("Horizontal", infoBox).transform;
        TestScene.Add<Image>("UpgradeImage", horizontal);
        TestScene.Add<Text>("SlotNumberText", horizontal);
        TestScene.Add("FinalUpgradeNotifier", horizontal);
        TestScene.Add("CompletedCheckImage", infoBox);

        // UpgradeMenu goes on the holder itself, so its transform is the root that Find searches
        // from.
        UpgradeMenu menu = holder.gameObject.AddComponent<UpgradeMenu>();
        menu.upgradeObjectButton = entry;
        // The click calls UpradeButton, and upgradeObjectButton has been given the entry prefab.
        upgradeButton.GetComponent<Button>().onClick.AddListener(menu.UpradeButton);
        return menu;
    }

    private static Transform Find(UpgradeMenu menu, string path)
    {
        // Paths are relative to the info box under the upgrade window.
        return menu.transform.Find("UpgradeMenu/UpgradeWindow/InfoBox/" + path);
    }

    private static string[] Texts<T>(UpgradeMenu menu) where T : Component
    {
        // Inactive objects are included, so hidden texts keep their place in the array.
        return menu.GetComponentsInChildren<T>(true).Select(marker => marker.GetComponent<Text>().text).ToArray();
    }
}
