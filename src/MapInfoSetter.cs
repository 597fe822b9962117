/*
 * Fills a map's info popup and buy popup. Awake caches UI elements by fixed child paths, so
 * renaming or moving any of them breaks it. Callers set the star counts and customers served
 * before activating the object. OnEnable then writes the customer count and star bar heights, and
 * starts a two-second animation of the completion bar toward collected stars over three times the
 * level count. OnDisable resets counters and the bar for the next map. Price, experience, window
 * and ad methods are called separately to configure the buy and ad parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapInfoSetter : MonoBehaviour
{
    private string mapID;
    private int collectedStarCount;
    /// <summary>
    /// Four entries, read as one per star bar; OnEnable reads exactly indices 0 to 3.
    /// </summary>
    private int[] collectedStarCountForLevels;
    private StarBar[] starBarArray;
    private int coinCost;
    private int diamondCost;
    private int numberOfCustomerServed;
    private Image mapImage;
    private Image fullPlateImage;
    private Text mapSloganText;
    private Transform buyButton;
    /// <summary>
    /// Read once in Awake, so experience gained later is not seen by
    /// HasPlayerEnoughExperienceForMap while this object lives.
    /// </summary>
    private int levelExperienceNumber;
    private Text experienceRequiredText;
    private Text mapInfoName;
    private Text mapInfoNameBuyScreen;
    private Text numberOfCustomersServedText;
    private Text mainDishName;
    private Text mainDishInformation;
    private Transform levelCompleteData;
    private Text levelCompleteText;
    private Text levelCompletedText;
    private Image levelCompleteBar;
    private bool isMapLocked;
    private Text coinText;
    private Text diamondText;
    private ObjectSlider objectSlider;
    private Text movingAdText;
    private Image companyAdLogo;
    private List<MapInfoWindow> mapInfoWindowList;

    public int[] CollectedStarCountForLevels
    {
        get { return collectedStarCountForLevels; }
        set { collectedStarCountForLevels = value; }
    }

    public string MapID
    {
        get { return mapID; }
        set { mapID = value; }
    }

    public Text MapInfoName
    {
        get { return mapInfoName; }
        set { mapInfoName = value; }
    }

    public Text MainDishInformation
    {
        get { return mainDishInformation; }
        set { mainDishInformation = value; }
    }

    public int CollectedStarCount
    {
        get { return collectedStarCount; }
        set { collectedStarCount = value; }
    }

    public int CoinCost
    {
        get { return coinCost; }
        set { coinCost = value; }
    }

    public int DiamondCost
    {
        get { return diamondCost; }
        set { diamondCost = value; }
    }

    public bool IsMapLocked
    {
        get { return isMapLocked; }
        set { isMapLocked = value; }
    }

    public int NumberOfCustomerServed
    {
        get { return numberOfCustomerServed; }
        set { numberOfCustomerServed = value; }
    }

    public Image MapImage
    {
        get { return mapImage; }
        set { mapImage = value; }
    }

    public Image FullPlateImage
    {
        get { return fullPlateImage; }
        set { fullPlateImage = value; }
    }

    public Text MainDishName
    {
        get { return mainDishName; }
        set { mainDishName = value; }
    }

    public Text MapSloganText
    {
        get { return mapSloganText; }
        set { mapSloganText = value; }
    }

    public Text MapInfoNameBuyScreen
    {
        get { return mapInfoNameBuyScreen; }
        set { mapInfoNameBuyScreen = value; }
    }

    public Text MovingAdText
    {
        get { return movingAdText; }
        set { movingAdText = value; }
    }

    public Image CompanyAdLogo
    {
        get { return companyAdLogo; }
        set { companyAdLogo = value; }
    }

    private void Awake()
    {
        // Replaces any array set before Awake, so callers must assign CollectedStarCountForLevels
        // after this object has woken.
        collectedStarCountForLevels = new int[4];
        mapInfoWindowList = new List<MapInfoWindow>();
        mapInfoName = transform.Find("InfoPopup/HeadlineImage/MapName").GetComponent<Text>();
        mapImage = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/MapImage").GetComponent<Image>();
        mapSloganText = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/MapSloganText").GetComponent<Text>();
        mapInfoNameBuyScreen = transform.Find("BuyPopup/LevelWindow/HeadlineImage/MapName").GetComponent<Text>();
        numberOfCustomersServedText = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/Customers/NumberOfCustomersText").GetComponent<Text>();
        mainDishInformation = transform.Find("InfoPopup/MapInfoContainer/MainDish/FoodInfoText").GetComponent<Text>();
        mainDishName = transform.Find("InfoPopup/MapInfoContainer/MainDish/FoodNameText").GetComponent<Text>();
        fullPlateImage = transform.Find("InfoPopup/MapInfoContainer/MainDish/FullPlateImage").GetComponent<Image>();
        levelCompleteData = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted");
        levelCompleteBar = levelCompleteData.Find("BarContainer/Bar").GetComponent<Image>();
        levelCompleteText = levelCompleteData.Find("CompletedNumberText").GetComponent<Text>();
        levelCompletedText = levelCompleteData.Find("CompletedText").GetComponent<Text>();
        buyButton = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/BuyButton");
        coinText = buyButton.Find("PriceInfoContainer/Coin/PriceInfoText").GetComponent<Text>();
        diamondText = buyButton.Find("PriceInfoContainer/Diamond/PriceInfoText").GetComponent<Text>();
        levelExperienceNumber = SaveManager.GetExperienceLevel();
        experienceRequiredText = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/ExperienceRequired/XPText").GetComponent<Text>();
        starBarArray = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/NumberOfCompletedStars").GetComponentsInChildren<StarBar>();
        // Only windows active at this point are found; each is hidden until ListMemberActivator
        // picks one.
        foreach (MapInfoWindow mapInfoWindow in GetComponentsInChildren<MapInfoWindow>())
        {
            mapInfoWindowList.Add(mapInfoWindow);
            mapInfoWindow.gameObject.SetActive(false);
        }
        objectSlider = transform.Find("InfoPopup/MapInfoContainer/ObjectSlider").GetComponent<ObjectSlider>();
        movingAdText = objectSlider.transform.Find("MovingAd").GetComponent<Text>();
        // The true argument lets an inactive logo Image be found.
        companyAdLogo = movingAdText.GetComponentInChildren<Image>(true);
    }

    private void OnEnable()
    {
        numberOfCustomersServedText.text = numberOfCustomerServed.ToString();
        int levelCount = 0;
        for (int i = 0; i < 4; i++)
        {
            // Requires at least four StarBar components under NumberOfCompletedStars.
            ChangeStarBarHeight(starBarArray[i], collectedStarCountForLevels[i]);
            // Entry i counts the levels with i stars, so the entries add up to the map's levels.
            levelCount += collectedStarCountForLevels[i];
        }
        // Over two seconds, as LoadingScreen fills its bar.
        StartCoroutine(SetCollectedStarData(2f, collectedStarCount, 3 * levelCount));
    }

    /// <summary>
    /// Deactivation also stops a running fill animation, and the zeroed bar makes the next one
    /// start from empty.
    /// </summary>
    private void OnDisable()
    {
        numberOfCustomerServed = 0;
        collectedStarCount = 0;
        levelCompleteBar.fillAmount = 0f;
        levelCompleteText.text = "0 %";
        ShowLocalAd(false);
    }

    /// <summary>
    /// A cost of zero or less hides that currency's whole price group: coin 500 and diamond 0 shows
    /// only the coin price.
    /// </summary>
    public void SetPriceOfMap()
    {
        if (coinCost <= 0)
        {
            coinText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            coinText.transform.parent.gameObject.SetActive(true);
            coinText.text = coinCost.ToString();
        }
        if (diamondCost <= 0)
        {
            diamondText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            diamondText.transform.parent.gameObject.SetActive(true);
            diamondText.text = diamondCost.ToString();
        }
    }

    /// <summary>
    /// Each frame the bar moves from its current fill toward the target by a fraction t that rises
    /// from 0 to 1 over overTime, giving an eased approach. The text shows Lerp(0, fill, t), so it
    /// lags the bar; with fill 0.4 at t = 0.5 it reads "20 %".
    /// </summary>
    private IEnumerator SetCollectedStarData(float overTime, int currentStarCount, int totalStarCount)
    {
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            levelCompleteBar.fillAmount = Mathf.Lerp(levelCompleteBar.fillAmount, currentStarCount / (float)totalStarCount, (Time.time - startTime) / overTime);
            levelCompleteText.text = string.Format("{0:D1} %", Mathf.RoundToInt(100f * Mathf.Lerp(0f, levelCompleteBar.fillAmount, (Time.time - startTime) / overTime)));
            yield return null;
        }
        // The loop ends before t reaches 1, which would leave a full map at 99 %.
        levelCompleteBar.fillAmount = currentStarCount / (float)totalStarCount;
        // For level counts {1, 2, 0, 3} the total is 18; 11 collected stars give 0.611 and "61 %".
        levelCompleteText.text = string.Format("{0:D1} %", Mathf.RoundToInt(100f * levelCompleteBar.fillAmount));
    }

    /// <summary>
    /// Height is 3 units per level, keeping the current width, so 5 levels give a height of 15. The
    /// label is found even while inactive.
    /// </summary>
    private void ChangeStarBarHeight(StarBar starBar, int starCount)
    {
        starBar.GetComponent<RectTransform>().sizeDelta = new Vector2(starBar.GetComponent<RectTransform>().sizeDelta.x, starCount * 3);
        starBar.GetComponentInChildren<Text>(true).text = starCount.ToString();
    }

    /// <summary>
    /// Same eased fill as the other overload, but without the final snap to the exact target.
    /// </summary>
    private IEnumerator SetCollectedStarData(StarBar starBar, float overTime, int currentStarCount, int totalStarCount)
    {
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            levelCompleteBar.fillAmount = Mathf.Lerp(levelCompleteBar.fillAmount, currentStarCount / (float)totalStarCount, (Time.time - startTime) / overTime);
            levelCompleteText.text = string.Format("{0:D1} %", Mathf.RoundToInt(100f * Mathf.Lerp(0f, levelCompleteBar.fillAmount, (Time.time - startTime) / overTime)));
            yield return null;
        }
    }

    /// <summary>
    /// Matches on GameObject name; an unknown name hides every window.
    /// </summary>
    public void ListMemberActivator(string listMember)
    {
        for (int i = 0; i < mapInfoWindowList.Count; i++)
        {
            if (listMember == mapInfoWindowList[i].name)
            {
                mapInfoWindowList[i].gameObject.SetActive(true);
            }
            else
            {
                mapInfoWindowList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetLevelRequiredText(int requiredExperienceForMap)
    {
        // Shows, for example, "XP 1200" for 1200.
        experienceRequiredText.text = "XP " + requiredExperienceForMap;
    }

    /// <summary>
    /// An equal value is enough; the cheat option, when active, unlocks regardless of experience.
    /// </summary>
    public bool HasPlayerEnoughExperienceForMap(int requiredExperienceForMap)
    {
        if ((Cheater.IsActive && Cheater.Instance.CheaterOptions.EnableExpUnlock) || levelExperienceNumber >= requiredExperienceForMap)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows either the experience requirement or the buy button, never both.
    /// </summary>
    public void ShowBuyButton(bool hasEnoughExperice)
    {
        experienceRequiredText.transform.parent.gameObject.SetActive(!hasEnoughExperice);
        buyButton.gameObject.SetActive(hasEnoughExperice);
    }

    public void ShowLocalAd(bool condition)
    {
        objectSlider.gameObject.SetActive(condition);
    }

    public void SetLocalAdText(string adText)
    {
        movingAdText.text = adText;
    }

    public void SetLocalLogo(Sprite logoImage)
    {
        // A null sprite disables the logo rather than showing an empty image.
        if (logoImage != null)
        {
            companyAdLogo.enabled = true;
            companyAdLogo.sprite = logoImage;
        }
        else
        {
            companyAdLogo.enabled = false;
        }
    }
}
