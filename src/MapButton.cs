/*
 * Map-selection button that picks its icon from the map's state and fills the shared map info
 * popup when clicked. Awake finds the popup and reads price and required XP for mapID, unless the
 * map is under construction. OnEnable reloads the purchase flag and creates saved map info if none
 * exists. A click copies localized texts, prices, sprites and star totals into MapInfoSetter. It
 * then shows the popup, opens its construction, info or buy section, and logs an analytics event
 * for that section.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SimpleTween;

using Garnorex;

using I2.Loc;

using Garnorex.Analytics;


[System.Serializable]
public class MapButton : ButtonType
{
    private MapInfoSetter mapInfoSetter;
    private MenuSystem menuSystem;
    /// <summary>
    /// Coin, diamond and XP requirements stay zero for maps under construction, since Awake reads
    /// them only for the other maps.
    /// </summary>
    private int coinPrice;
    private int diamondPrice;
    /// <summary>
    /// Save and localization keys come from this id as "Map" plus two digits; for example, 3 gives
    /// "Map03" and "Map03Name".
    /// </summary>
    public int mapID;

    [Header("Sprites")]
    public Sprite mapSprite;
    public Sprite fullPlateSprite;

    [Header("Required XP Level")]
    private int requiredExperienceLevel;

    [Header("Map Type")]
    public bool isUnderConstruction = false;

    //ADs
    [Header("ADs")]
    public bool showAd = false;

    private Text adText;
    public Sprite companyAdLogo;

    //local variables
    private bool isPurchased;
    private LevelUnlockInfo levelUnlockInfo;

    private Image buttonImage;
    /// <summary>
    /// Per-button icon override, used only when it holds at least four sprites; otherwise the
    /// parent MapIconList's icons are used.
    /// </summary>
    public List<Sprite> mapIcons;
    private MapIconList mapIconList;
    private MapInfo mapInfo;

    private Text forSaleText;

    /// <summary>
    /// Lets OnEnable skip the icon update on first activation, where Start does it. Later enables
    /// refresh the icon, for example after a purchase.
    /// </summary>
    private bool notFirstStart = false;

    protected override void Awake()
    {
        base.Awake();

        mapInfoSetter = transform.root.Find("MenuCanvas/MapInfoPopup").GetComponent<MapInfoSetter>();
        MenuSystem menuSystem = transform.root.Find("MenuCanvas").GetComponent<MenuSystem>();

        forSaleText = transform.Find("ForSaleText").GetComponent<Text>();
        buttonImage = transform.GetComponent<Image>();
        mapIconList = transform.GetComponentInParent<MapIconList>();

        forSaleText.gameObject.SetActive(false);

        //taken from the MainMenu

        if (isUnderConstruction == false)
        {
            //main menu info
            coinPrice = MapRequirementsInfo.Instance.GetCoinByMapID(mapID);
            diamondPrice = MapRequirementsInfo.Instance.GetDiamondByMapID(mapID);
            requiredExperienceLevel = MapRequirementsInfo.Instance.GetXpByMapID(mapID);
        }
    }

    void OnEnable()
    {
        // Read on every enable, so a purchase saved elsewhere changes the icon and the click
        // branch the next time.
        isPurchased = SaveManager.GetIsMapPurchased("Map" + mapID.ToString("D2"));

        //first creation!
        mapInfo = SaveManager.GetMapInfo("Map" + mapID.ToString("D2"), "main");

        // First visit to this map: a fresh MapInfo is saved so that later reads find one.
        if (mapInfo == null)
        {
            mapInfo = new MapInfo(40);

            SaveManager.SaveMapInfo("Map" + mapID.ToString("D2"), "main", mapInfo);
        }

        if (notFirstStart == false)
        {
            notFirstStart = true;
        }
        else
        {
            IconSetter();
        }
    }

    void Start()
    {
        IconSetter();
    }

    private void SetMapInfo()
    {
        mapInfoSetter.MapID = "Map" + mapID.ToString("D2");

        ChangeLocalizationOfTheText(mapInfoSetter.MapInfoName, "Map" + mapID.ToString("D2") + "Name");
        ChangeLocalizationOfTheText(mapInfoSetter.MapInfoNameBuyScreen, "Map" + mapID.ToString("D2") + "Name");
        
        ChangeLocalizationOfTheText(mapInfoSetter.MainDishName, "Map" + mapID.ToString("D2") + "MainFood");
        ChangeLocalizationOfTheText(mapInfoSetter.MainDishInformation, "Map" + mapID.ToString("D2") + "MainFoodInfo");

        ChangeLocalizationOfTheText(mapInfoSetter.MapSloganText, "Map" + mapID.ToString("D2") + "Slogan");

        //FIND LEVEL UNLOCK INFO
        levelUnlockInfo = SaveManager.GetLevelUnlockInfo("Map" + mapID.ToString("D2"));

        mapInfoSetter.CoinCost = coinPrice;
        mapInfoSetter.DiamondCost = diamondPrice;

        //show unlock cost
        mapInfoSetter.SetPriceOfMap();

        //set sprites
        mapInfoSetter.MapImage.sprite = mapSprite;
        mapInfoSetter.FullPlateImage.sprite = fullPlateSprite;

        mapInfoSetter.NumberOfCustomerServed = mapInfo.TotalServedCustomers;

        mapInfoSetter.CollectedStarCount = mapInfo.TotalStarCount;

        // Copies four per-level star counts, so both StarCountForLevels arrays need at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            mapInfoSetter.CollectedStarCountForLevels[i] = mapInfo.StarCountForLevels[i];
        }
    }

    protected void ChangeLocalizationOfTheText(Text textObject, string localizationKey)
    {
        // With an I2 Localize component the term is set on it; otherwise the translated string is
        // written once into the text.
        Localize localize = textObject.GetComponent<Localize>();

        if (localize != null)
        {
            localize.SetTerm(localizationKey);
        }
        else
        {
            textObject.text = LocalizationManager.GetTranslation(localizationKey);
        }
    }
    override protected void OnButtonClick()
    {
        base.OnButtonClick();

        // Looked up here on first click when the field is still null.
        if (menuSystem == null)
            menuSystem = transform.root.Find("MenuCanvas").GetComponent<MenuSystem>();

        // The popup is filled before it is shown.
        SetMapInfo();
        menuSystem.ShowScreen(menuSystem.GetScreen("MapInfoPopup"));

        // Branch order matters: under construction wins over purchased, and map 1 counts as
        // purchased, so it never shows the buy section.
        if (isUnderConstruction == true)
        {

            mapInfoSetter.ListMemberActivator("ConstructionPopup");

            var parameterDictionary = new Dictionary<string, string>();

            parameterDictionary.Add("Map_ID", "Map" + mapID.ToString("D2"));

            AnalyticsBroadcaster.LogCustomEvent("Popup_Activated", "MapUnderConstruction", 1f, null, parameterDictionary);
        }
        else if (isPurchased == true || mapID == 1)
        {
            mapInfoSetter.ListMemberActivator("InfoPopup");

            if (showAd == true)
            {
                ChangeLocalizationOfTheText(mapInfoSetter.MovingAdText, "Map" + mapID.ToString("D2") + "LocalAd");

                mapInfoSetter.ShowLocalAd(showAd);

                mapInfoSetter.SetLocalLogo(companyAdLogo);
            }

            var parameterDictionary = new Dictionary<string, string>();

            parameterDictionary.Add("Map_ID", "Map" + mapID.ToString("D2"));

            AnalyticsBroadcaster.LogCustomEvent("Popup_Activated", "MapInfo", 1f, null, parameterDictionary);
        }
        else
        {
            // OPEN NEXT SCREEN to buy the map
            mapInfoSetter.ListMemberActivator("BuyPopup");

            //track user bought a map
            var parameterDictionary = new Dictionary<string, string>();

            parameterDictionary.Add("Map_ID", "Map" + mapID.ToString("D2"));

            AnalyticsBroadcaster.LogCustomEvent("Popup_Activated", "MapPurchase", 1f, null, parameterDictionary);

            // Without enough XP the buy button is hidden and the required level is shown instead.
            if (mapInfoSetter.HasPlayerEnoughExperienceForMap(requiredExperienceLevel)==true)
            {
                mapInfoSetter.ShowBuyButton(true);
            }
            else
            {
                mapInfoSetter.ShowBuyButton(false);

                mapInfoSetter.SetLevelRequiredText(requiredExperienceLevel);
            }
        }
    }

    private void IconSetter()
    {
        // Icon slots: 0 not enough XP, 1 under construction, 2 owned or map 1, 3 buyable with the
        // For Sale label shown.
        var iconList = mapIconList.mapIcons;

        if (mapIcons != null)
            if (mapIcons.Count >= 4)
                iconList = mapIcons;
        
        if (isUnderConstruction == true)
        {
            buttonImage.sprite = iconList[1];
        }
        else if(isPurchased == true || mapID == 1)
        {
            buttonImage.sprite = iconList[2];
            forSaleText.gameObject.SetActive(false);
        }
        else if (mapInfoSetter.HasPlayerEnoughExperienceForMap(requiredExperienceLevel) == true)
        {
            buttonImage.sprite = iconList[3];
            forSaleText.gameObject.SetActive(true);
        }
        else
        {
            buttonImage.sprite = iconList[0];
        }
    }
}
