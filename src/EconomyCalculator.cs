/*
 * Fills a dropdown with one entry per map and, on each selection, loads that map's data into a
 * shared DataManager and writes its per-level upgrade cost sums to the current-map price panel. At
 * Start it also sums the same costs over every map for the total panel. It does this by reloading
 * each map in turn through the same DataManager and then restoring the selected map. Each panel
 * takes five rows: three upgrade levels, their sum, and the achievement reward shown as a negative
 * number. Awake must register the listener and options before Start calls ChangeMapID.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class EconomyCalculator : MonoBehaviour
{
    /// <summary>
    /// Holds one map's data at a time; every price calculation first calls SetTheData for the map
    /// it reads.
    /// </summary>
    private DataManager dataManager;

    public Dropdown mapSelectionDropdown;
    /// <summary>
    /// One-based map number, so dropdown index 0 is map 1.
    /// </summary>
    private int mapID;

    public UpgradePricesParent currentUpgradePricesParent;
    public UpgradePricesParent totalUpgradePricesParent;

    private AchievementList achievementList;

    private void Awake ()
    {
        dataManager = new DataManager();

        mapSelectionDropdown.onValueChanged.AddListener(ChangeMapID);

        // Removes any options set in the editor so the list has exactly one entry per map, named
        // Map01, Map02 and so on.
        mapSelectionDropdown.options.Clear();

        for (int i = 0; i < CommonDataManager.TOTAL_MAP_COUNT; i++)
        {
            mapSelectionDropdown.options.Add(new Dropdown.OptionData(string.Format("Map{0:D2}", i + 1)));
        }
    }

    private void ChangeMapID (int dropdownIndex)
    {
        mapID = (dropdownIndex + 1);

        dataManager.SetTheData(mapID);

        CalculateTotalPrices(mapID);
    }

    private void Start ()
    {
        ChangeMapID(0);

        int[] grandTotalUpgradeInCoins;
        int[] grandTotalUpgradeInDiamonds;

        CalculateGrandTotal(out grandTotalUpgradeInCoins, out grandTotalUpgradeInDiamonds);

        int totalGrandTotalInCoins = 0;
        int totalGrandTotalInDiamonds = 0;

        for (int i = 0; i < grandTotalUpgradeInCoins.Length; i++)
        {
            totalUpgradePricesParent.ChangeUpgradePrice(i, grandTotalUpgradeInCoins[i], grandTotalUpgradeInDiamonds[i]);

            totalGrandTotalInCoins += grandTotalUpgradeInCoins[i];
            totalGrandTotalInDiamonds += grandTotalUpgradeInDiamonds[i];
        }

        int achievementGrandTotalInCoins = 0;
        int achievementGrandTotalInDiamonds = 0;

        CalculateGrandTotalAchievementPrices(out achievementGrandTotalInCoins, out achievementGrandTotalInDiamonds);

        // Row 3 of the total panel is the sum of all three levels across all maps; row 4 is the
        // summed achievement rewards of all maps, negated.
        totalUpgradePricesParent.ChangeUpgradePrice(grandTotalUpgradeInCoins.Length, totalGrandTotalInCoins, totalGrandTotalInDiamonds);
        totalUpgradePricesParent.ChangeUpgradePrice(grandTotalUpgradeInCoins.Length + 1, -1 * achievementGrandTotalInCoins, -1 * achievementGrandTotalInDiamonds);
    }

    private void CalculateGrandTotalAchievementPrices (out int achievementGrandTotalInCoins, out int achievementGrandTotalInDiamonds)
    {
        achievementGrandTotalInCoins = 0;
        achievementGrandTotalInDiamonds = 0;

        for (int i = CommonDataManager.TOTAL_MAP_COUNT; i > 0; i--)
        {
            int achievementTotalInCoins = 0;
            int achievementTotalInDiamonds = 0;

            GetAchievementPrices (i, out achievementTotalInCoins, out achievementTotalInDiamonds);

            achievementGrandTotalInCoins += achievementTotalInCoins;
            achievementGrandTotalInDiamonds += achievementTotalInDiamonds;
        }
    }

    private void GetAchievementPrices (int mapID, out int achievementTotalInCoins, out int achievementTotalInDiamonds)
    {
        // For map 3 this loads the asset at Data/Map03/AchievementList; the result is also kept in
        // the achievementList field.
        achievementList = Resources.Load<AchievementList>(string.Format("Data/Map{0:D2}/AchievementList", mapID));
        
        achievementTotalInCoins = achievementList.totalCoins;
        achievementTotalInDiamonds = achievementList.totalDiamonds;
    }

    private void CalculateGrandTotal (out int[] grandTotalUpgradeInCoins, out int[] grandTotalUpgradeInDiamonds)
    {
        // CalculateTotalPrices reloads dataManager for each map, so the selected map is saved here
        // and reloaded at the end.
        int currentMapID = mapID;

        grandTotalUpgradeInCoins = new int[3];
        grandTotalUpgradeInDiamonds = new int[3];

        // Runs from the last map down to map 1; as each pass also writes the current panel, the
        // panel ends showing map 1's values.
        for (int currentMapIndex = CommonDataManager.TOTAL_MAP_COUNT; currentMapIndex > 0; currentMapIndex--)
        {
            int[] totalUpgradeInCoins = new int[3];
            int[] totalUpgradeInDiamonds = new int[3];

            CalculateTotalPrices(currentMapIndex, out totalUpgradeInCoins, out totalUpgradeInDiamonds);

            for (int i = 0; i < grandTotalUpgradeInCoins.Length; i++)
            {
                grandTotalUpgradeInCoins[i] += totalUpgradeInCoins[i];
                grandTotalUpgradeInDiamonds[i] += totalUpgradeInDiamonds[i];
            }
        }

        mapID = currentMapID;
        dataManager.SetTheData(mapID);
    }

    /// <summary>
    /// Overload for the dropdown path that discards the returned sums; the current panel is still
    /// written.
    /// </summary>
    private void CalculateTotalPrices (int mapID)
    {
        int[] totalUpgradeInCoins = new int[3];
        int[] totalUpgradeInDiamonds = new int[3];

        CalculateTotalPrices(mapID, out totalUpgradeInCoins, out totalUpgradeInDiamonds);
    }

    /// <summary>
    /// Adds up each upgrade level's price for every item and slot on the map, writes rows 0 to 4 of
    /// the current panel, and returns the three level sums.
    /// </summary>
    private void CalculateTotalPrices (int mapID, out int[] totalUpgradeInCoins, out int[] totalUpgradeInDiamonds)
    {
        dataManager.SetTheData(mapID);

        totalUpgradeInCoins = new int[3];
        totalUpgradeInDiamonds = new int[3];

        for (int i = 0; i < dataManager.ItemInfoList.ItemInfos.Count; i++)
        {
            // Price index 0 is skipped and index j goes to level j-1: coin prices [50, 100, 250,
            // 500] add 100, 250 and 500 to levels 0, 1 and 2.
            for (int j = 1; j < dataManager.ItemInfoList.ItemInfos[i].PriceInCoins.Count; j++)
            {
                totalUpgradeInCoins[j - 1] += dataManager.ItemInfoList.ItemInfos[i].PriceInCoins[j];
                totalUpgradeInDiamonds[j - 1] += dataManager.ItemInfoList.ItemInfos[i].PriceInDiamonds[j];
            }
        }

        for (int i = 0; i < dataManager.SlotInfoList.SlotInfos.Count; i++)
        {
            for (int j = 1; j < dataManager.SlotInfoList.SlotInfos[i].PriceInCoins.Count; j++)
            {
                // A slot level counts only when its FirstDetail or SecondDetail differs from the
                // previous level's, so an upgrade that changes neither adds nothing.
                if (dataManager.SlotInfoList.SlotInfos[i].FirstDetail[j] != dataManager.SlotInfoList.SlotInfos[i].FirstDetail[j - 1] ||
                    dataManager.SlotInfoList.SlotInfos[i].SecondDetail[j] != dataManager.SlotInfoList.SlotInfos[i].SecondDetail[j - 1])
                {
                    totalUpgradeInCoins[j - 1] += dataManager.SlotInfoList.SlotInfos[i].PriceInCoins[j];
                    totalUpgradeInDiamonds[j - 1] += dataManager.SlotInfoList.SlotInfos[i].PriceInDiamonds[j];
                }
            }
        }

        int totalCoins = 0;
        int totalDiamonds = 0;

        for (int i = 0; i < totalUpgradeInCoins.Length; i++)
        {
            currentUpgradePricesParent.ChangeUpgradePrice(i, totalUpgradeInCoins[i], totalUpgradeInDiamonds[i]);

            totalCoins += totalUpgradeInCoins[i];
            totalDiamonds += totalUpgradeInDiamonds[i];
        }

        int achievementTotalInCoins = 0;
        int achievementTotalInDiamonds = 0;

        GetAchievementPrices(mapID, out achievementTotalInCoins, out achievementTotalInDiamonds);

        currentUpgradePricesParent.ChangeUpgradePrice(totalUpgradeInCoins.Length, totalCoins, totalDiamonds);
        // Achievement rewards are shown negated, for example 1200 coins as -1200.
        currentUpgradePricesParent.ChangeUpgradePrice(totalUpgradeInCoins.Length + 1, -1 * achievementTotalInCoins, -1 * achievementTotalInDiamonds);
    }
}
