/*
 * Builds the MainMenu scene's hierarchy in code so the map and store code can find its objects by
 * path. The root sleeps while the top bar, purchaser, main screen with map and store buttons, map
 * info popup, no-coins and no-diamond popups and in-app menu are added. Waking it at the end lets
 * every component find its objects at once. Tests then reach objects through Get, IsShown and
 * Press by paths relative to the root, so the names built here must match the paths the game code
 * looks up.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static TestScene;

/// <summary>
/// The MainMenu scene's objects that the map and store code finds: the top bar, the purchaser, and
/// under "MenuCanvas" the main screen with map and store buttons, the map info popup and the popups.
/// </summary>
public class MainMenuScene
{
    /// <summary>
    /// The icons are listed in this order and carry only a name, with no texture.
    /// </summary>
    private static readonly string[] IconNames = { "Locked", "Construction", "Owned", "ForSale" };

    /// <summary>
    /// Set once by Build and used by every path lookup.
    /// </summary>
    public Transform Root { get; private set; }

    /// <summary>
    /// The menu system is found again on each read, not cached.
    /// </summary>
    public MenuSystem MenuSystem => Root.Find("MenuCanvas").GetComponent<MenuSystem>();

    /// <summary>
    /// Every component is added while the root is inactive, so Unity holds back their Awake and
    /// OnEnable until the root is activated at the end. Fields such as mapID and menuType are
    /// therefore set before any component runs.
    /// </summary>
    public static MainMenuScene Build()
    {
        GameObject root = new GameObject("MainMenu");
        // Built asleep and woken at once, as a scene loads, with every screen and popup active.
        root.SetActive(false);
        Transform r = root.transform;

        // The top bar's parts come from TestScene.AddTopBar.
        AddTopBar(At(r, "TopMenu"));
        At(r, "Purchaser").AddComponent<GarnorexPurchaser>();

        Transform canvas = At(r, "MenuCanvas").transform;
        canvas.gameObject.AddComponent<MenuSystem>();
        Transform maps = At(canvas, "MainScreen/Maps").transform;
        // The MenuScreen sits on MainScreen, the parent of Maps.
        maps.parent.gameObject.AddComponent<MenuScreen>();
        maps.gameObject.AddComponent<MapIconList>().mapIcons = Array.ConvertAll(IconNames, n => new Sprite { name = n }).ToList();
        // Two map buttons get IDs 1 and 2, each with a ForSaleText label, an Image and a Button.
        for (int id = 1; id <= 2; id++)
        {
            Transform map = At(maps, "MapButton" + id).transform;
            At(map, "ForSaleText").AddComponent<Text>();
            map.gameObject.AddComponent<Image>();
            map.gameObject.AddComponent<Button>();
            map.gameObject.AddComponent<MapButton>().mapID = id;
        }
        // Each IAPMenuType value gets its own store button, named after the value followed by
        // StoreButton.
        foreach (IAPMenuType type in Enum.GetValues(typeof(IAPMenuType)))
        {
            GameObject storeButton = At(canvas, "MainScreen/" + type + "StoreButton").gameObject;
            storeButton.AddComponent<Button>();
            storeButton.AddComponent<IAPMenuWindowButton>().menuType = type;
        }

        BuildMapInfoPopup(At(canvas, "MapInfoPopup").transform);
        At(canvas, "NoCoinsPopupMenu").AddComponent<PopUpMenu>();
        At(canvas, "NoDiamondPopupMenu").AddComponent<PopUpMenu>();
        BuildInAppMenu(At(canvas, "InAppMenu").transform);

        // Waking the root runs the held-back Awake and OnEnable calls of every component in the
        // hierarchy.
        root.SetActive(true);
        return new MainMenuScene { Root = r };
    }

    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path ends in a
    /// NullReferenceException here.
    /// </summary>
    public T Get<T>(string path)
    {
        return Root.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when it or any parent is inactive.
    /// </summary>
    public bool IsShown(string path)
    {
        return Root.Find(path).gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Invokes the listeners directly, so the press works even when the button is not interactable.
    /// </summary>
    public void Press(string path)
    {
        Get<Button>(path).onClick.Invoke();
    }

    /// <summary>
    /// Builds the popup's three windows, each with a MapInfoWindow. The info window gets its texts,
    /// images, four star bars, slider and start button, and the buy window gets its image, slogan,
    /// prices, buy button and XP text. MapInfoSetter goes on the popup itself, after the windows
    /// and texts.
    /// </summary>
    private static void BuildMapInfoPopup(Transform popup)
    {
        popup.gameObject.AddComponent<MenuScreen>();
        foreach (string window in new[] { "InfoPopup", "BuyPopup", "ConstructionPopup" })
        {
            At(popup, window).AddComponent<MapInfoWindow>();
        }
        Transform info = At(popup, "InfoPopup").transform;
        At(info, "HeadlineImage/MapName").AddComponent<Text>();
        At(info, "MapInfoContainer/HorizontalContainer/Customers/NumberOfCustomersText").AddComponent<Text>();
        At(info, "MapInfoContainer/MainDish/FoodInfoText").AddComponent<Text>();
        At(info, "MapInfoContainer/MainDish/FoodNameText").AddComponent<Text>();
        At(info, "MapInfoContainer/MainDish/FullPlateImage").AddComponent<Image>();
        Transform levelCompleted = At(info, "MapInfoContainer/HorizontalContainer/LevelCompleted").transform;
        At(levelCompleted, "BarContainer/Bar").AddComponent<Image>();
        At(levelCompleted, "CompletedNumberText").AddComponent<Text>();
        At(levelCompleted, "CompletedText").AddComponent<Text>();
        for (int i = 0; i < 4; i++)
        {
            Transform bar = At(info, "MapInfoContainer/HorizontalContainer/NumberOfCompletedStars/StarBar" + i).transform;
            At(bar, "CountText").AddComponent<Text>();
            // Each star bar gets a RectTransform before its StarBar is added.
            bar.gameObject.AddComponent<RectTransform>();
            bar.gameObject.AddComponent<StarBar>();
        }
        At(info, "MapInfoContainer/ObjectSlider").AddComponent<ObjectSlider>();
        At(info, "MapInfoContainer/ObjectSlider/MovingAd").AddComponent<Text>();
        At(info, "MapInfoContainer/ObjectSlider/MovingAd/Logo").AddComponent<Image>();
        At(info, "StartButton").AddComponent<Button>();
        At(info, "StartButton").AddComponent<MapStartButton>();

        Transform container = At(popup, "BuyPopup/LevelWindow/MapInfoContainer").transform;
        At(popup, "BuyPopup/LevelWindow/HeadlineImage/MapName").AddComponent<Text>();
        At(container, "MapImage").AddComponent<Image>();
        At(container, "MapSloganText").AddComponent<Text>();
        At(container, "BuyButton/PriceInfoContainer/Coin/PriceInfoText").AddComponent<Text>();
        At(container, "BuyButton/PriceInfoContainer/Diamond/PriceInfoText").AddComponent<Text>();
        At(container, "BuyButton").AddComponent<Button>();
        At(container, "BuyButton").AddComponent<MapBuyButton>();
        At(container, "ExperienceRequired/XPText").AddComponent<Text>();
        popup.gameObject.AddComponent<MapInfoSetter>();
    }

    /// <summary>
    /// Builds the store popup: one toggle in a shared ToggleGroup and one tab for each IAPMenuType
    /// value, a special-offer campaign with a promotion item and a countdown timer, and last the
    /// IAPMenuManager.
    /// </summary>
    private static void BuildInAppMenu(Transform menu)
    {
        menu.gameObject.AddComponent<PopUpMenu>();
        At(menu, "Tabs").AddComponent<HorizontalLayoutGroup>();
        ToggleGroup tabToggles = At(menu, "Toggles").AddComponent<ToggleGroup>();
        foreach (IAPMenuType type in Enum.GetValues(typeof(IAPMenuType)))
        {
            Toggle toggle = At(menu, "Toggles/" + type + "Toggle").AddComponent<Toggle>();
            toggle.group = tabToggles;
            // Only the Coins toggle starts on, so exactly one toggle in the group is on at wake.
            toggle.isOn = type == IAPMenuType.Coins;
            toggle.gameObject.AddComponent<IAPMenuTabToggleButton>().menuType = type;
            At(menu, "Tabs/" + type + "Tab").AddComponent<IAPMenuTab>().menuType = type;
        }
        Transform campaign = At(menu, "Tabs/SpecialTab/Campaign").transform;
        Transform item = At(campaign, "PromotionItem").transform;
        At(item, "CoinText").AddComponent<Text>();
        At(item, "DiamondText").AddComponent<Text>();
        At(item, "ItemImage").AddComponent<Image>();
        At(campaign, "Timer").AddComponent<Text>();
        At(campaign, "Timer").AddComponent<CountDownTimer>();
        // The campaign's promotionItem is the InAppItem on the PromotionItem object built just
        // above.
        campaign.gameObject.AddComponent<IAPCampaignMenu>().promotionItem = item.gameObject.AddComponent<InAppItem>();
        menu.gameObject.AddComponent<IAPMenuManager>();
    }
}
