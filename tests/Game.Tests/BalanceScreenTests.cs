/*
 * Checks the developer balance screens by building their UI by hand, setting dropdowns and fields,
 * and reading the figures they print, and checks a save round trip through DataManager.
 * BuildChecker creates every child DataChecker looks up while its root is inactive, then activates
 * it, so the checker wakes with all of them present. Its nine figures form three rows of three:
 * incomes without tip, with one tip and with two tips, the same after the miss rate, then the goal
 * and its two star thresholds. WithLevelFileRestored wraps the tests whose goal edits rewrite the
 * Map01 level file in the test output folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The developer balance screens (DataChecker, EconomyCalculator) and the data layer under them.
/// Map 1 level 1 by hand: orders plate+food (1+10), drink (4), plate+food+drink (15), plate+food
/// (11) give 41 at upgrade 0 and 65 at upgrade 3; goal 35, star ratios 1.3 and 1.6.
/// </summary>
public class BalanceScreenTests
{
    /// <summary>
    /// The level data file in the test output folder; goal edits write this copy, and
    /// Resources.Load reads it again after a reset.
    /// </summary>
    private static readonly string Map01Levels = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "Map01", "LevelInfoList.json");

    /// <summary>
    /// Handles to the built checker's figure texts, input fields and write-data toggle, held in the
    /// order they were added as children.
    /// </summary>
    private sealed class CheckerScreen
    {
        public DataChecker Checker;
        public Text[] Figures = new Text[9];
        public InputField[] Fields = new InputField[3];
        public Toggle WriteData;

        /// <summary>
        /// Read fresh on each access, so asserts see the figures as they stand after the latest
        /// change.
        /// </summary>
        public string[] Shown => Figures.Select(f => f.text).ToArray();
    }

    // The children DataChecker finds: map, level, upgrade and difficulty dropdowns, nine figures,
    // the tip, miss and goal fields, the write-data toggle.
    private static CheckerScreen BuildChecker()
    {
        CheckerScreen screen = new CheckerScreen();
        GameObject root = TestScene.Add("DataChecker");
        // The root stays inactive while children are added so that DataChecker, added last, finds
        // all of them when the root is activated.
        root.SetActive(false);
        string[] names = { "Map", "Level", "Upgrade", "Difficulty" };
        // Option counts for the dropdowns: every map, four levels, four upgrade levels and three
        // difficulties.
        int[] counts = { CommonDataManager.TOTAL_MAP_COUNT, 4, 4, 3 };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject dropdown = TestScene.Add(names[i], root.transform);
            dropdown.AddComponent<Dropdown>();
            DropdownType dropdownType = dropdown.AddComponent<DropdownType>();
            dropdownType.dropdownName = names[i];
            dropdownType.dropdownCount = counts[i];
        }
        for (int i = 0; i < screen.Figures.Length; i++)
        {
            screen.Figures[i] = TestScene.Add<Text>("Figure" + i, root.transform);
            // Each figure carries a PriceInfoText and each field an InputFieldType, the components
            // that mark them among the checker's children.
            screen.Figures[i].gameObject.AddComponent<PriceInfoText>();
        }
        for (int i = 0; i < screen.Fields.Length; i++)
        {
            screen.Fields[i] = TestScene.Add<InputField>("Field" + i, root.transform);
            screen.Fields[i].gameObject.AddComponent<InputFieldType>();
        }
        screen.WriteData = TestScene.Add<Toggle>("WriteData", root.transform);
        screen.Checker = root.AddComponent<DataChecker>();
        screen.Checker.warningText = TestScene.Add<Text>("Warning", root.transform);
        screen.Checker.levelText = TestScene.Add<Text>("LevelText", root.transform);
        screen.Checker.customerText = TestScene.Add<Text>("CustomerText", root.transform);
        root.SetActive(true);
        // One frame lets the checker start and fill the figures for map 1, level 1, upgrade 0.
        EngineHost.Step();
        return screen;
    }

    // The goal edits write the output copy of the data file; each such test puts it back.
    private static void WithLevelFileRestored(Action test)
    {
        // The file is read before the test runs, and the finally block writes it back even when an
        // assert fails.
        string original = File.ReadAllText(Map01Levels);
        try
        {
            test();
        }
        finally
        {
            File.WriteAllText(Map01Levels, original);
        }
    }

    [Fact]
    public void CheckerShowsTheLevelsIncomesAndFollowsTipMissAndUpgrade()
    {
        TestScene.Reset();
        CheckerScreen screen = BuildChecker();

        // Tip 0.25: 41*1.25 and 41*1.5 rounded up; miss 0.25 takes a quarter off each; 35*1.3, 35*1.6.
        Assert.Equal(new[] { "41", "52", "62", "31", "39", "47", "35", "46", "56" }, screen.Shown);
        // Level 1 has four customers, matching the four orders summed in the class comment.
        Assert.Equal("4", screen.Checker.customerText.text);
        Assert.False(screen.Checker.warningText.gameObject.activeSelf);

        // Tip 0.5 is taken, miss 2 lies outside 0 to 1 and is ignored.
        screen.Fields[0].text = "0.5";
        screen.Fields[1].text = "2";
        // ReCalculatePriceInfos reads the edited fields: tip 0.5 makes the row 41, 61.5 up to 62
        // and 82, and a quarter off each gives 31, 47 and 62 (61.5 up).
        screen.Checker.ReCalculatePriceInfos();
        Assert.Equal(new[] { "41", "62", "82", "31", "47", "62" }, screen.Shown.Take(6));

        // Upgrade 3 from its dropdown: 65, then level 2 (8, 1+16+7, 8, 1+16+8, 1+16 = 82).
        FindDropdown(screen, "Upgrade").value = 3;
        // The dropdown change recalculates by itself: 65 with tip 0.5 gives 97.5 up to 98 and 130.
        Assert.Equal(new[] { "65", "98", "130" }, screen.Shown.Take(3));
        FindDropdown(screen, "Level").value = 1;
        // Tip 0.5 and miss 0.25 carry over: 82 gives 123 and 164, a quarter off gives 62, 93 and
        // 123, and level 2's goal 40 gives 52 and 64.
        Assert.Equal(new[] { "82", "123", "164", "62", "93", "123", "40", "52", "64" }, screen.Shown);
        Assert.Equal("2", screen.Checker.levelText.text);
        Assert.Equal("5", screen.Checker.customerText.text);

        // Map 2 starts again at its level 1: (3+15)+6+(3+15+6)+(3+15) = 66.
        FindDropdown(screen, "Map").value = 1;
        // 66 with tip 0.5 gives 99 and 132.
        Assert.Equal(new[] { "66", "99", "132" }, screen.Shown.Take(3));
        // Changing map sets the level back to 1.
        Assert.Equal("1", screen.Checker.levelText.text);
    }

    [Fact]
    public void ChangeGoalRefusesGoalsOutsideTheBordersAndWritesTheAcceptedOne()
    {
        WithLevelFileRestored(() =>
        {
            TestScene.Reset();
            CheckerScreen screen = BuildChecker();

            // Borders: 41 * 0.6 = 24 below; 65 * 1.5 = 97 above, compared with goal * 1.6.
            screen.Fields[2].text = "20";
            // 20 lies under the lower border of 24, so it is only logged and not taken.
            screen.Checker.ChangeGoal();
            Assert.Contains("Min: 24 Max: 97 - New Goal: 20.", EngineHost.LogLines);
            // 61 clears the lower border but 61 * 1.6 = 97.6 passes the upper 97, so the goal
            // figure stays 35.
            screen.Fields[2].text = "61";
            screen.Checker.ChangeGoal();
            Assert.Equal("35", screen.Figures[6].text);

            // 40 fits both borders (40 * 1.6 = 64), so the goal row becomes 40, 52, 64 and the
            // warning is shown.
            screen.Fields[2].text = "40";
            screen.Checker.ChangeGoal();
            Assert.Equal(new[] { "40", "52", "64" }, screen.Shown.Skip(6));
            Assert.True(screen.Checker.warningText.gameObject.activeSelf);

            // After a reset the level data comes from the file again, so this proves the accepted
            // goal was written there.
            TestScene.Reset();
            Assert.Equal(40, Resources.Load<LevelInfoList>("Data/Map01/LevelInfoList").LevelList[0].goalPrice);
        });
    }

    [Fact]
    public void ChangeAllOfTheGoalsWritesOnlyWithTheWriteDataToggleOn()
    {
        WithLevelFileRestored(() =>
        {
            TestScene.Reset();
            CheckerScreen screen = BuildChecker();

            // Difficulty 0: 41 * (1 - 0.4) / (1.2 * 5) rounded up, times 5.
            screen.Checker.ChangeAllOfTheGoals();
            // 41 * 0.6 = 24.6, over 1.2 * 5 = 6, is 4.1, rounded up to 5, times 5 gives the logged
            // 25; with the toggle off the shown goal stays 35.
            Assert.Contains("Level01 Goal: 35 - New Goal: 25.", EngineHost.LogLines);
            Assert.Equal("35", screen.Figures[6].text);

            // Difficulty 2, level 4 (62 at upgrade 0): tip 0.07 gives 67, miss 0.371 and ratio 1.169
            // give 40 where difficulty 0 gave 35.
            FindDropdown(screen, "Difficulty").value = 2;
            screen.Checker.ChangeAllOfTheGoals();
            Assert.Contains("Level04 Goal: 50 - New Goal: 40.", EngineHost.LogLines);

            // Only with WriteData on are the new goals applied: level 1's shown goal and its value
            // in the file both become 25.
            screen.WriteData.isOn = true;
            screen.Checker.ChangeAllOfTheGoals();
            Assert.Equal("25", screen.Figures[6].text);
            TestScene.Reset();
            Assert.Equal(25, Resources.Load<LevelInfoList>("Data/Map01/LevelInfoList").LevelList[0].goalPrice);
        });
    }

    [Fact]
    public void CheckTheDataReportsArrivalAndOrderErrors()
    {
        TestScene.Reset();
        CheckerScreen screen = BuildChecker();
        LevelInfoList levels = Resources.Load<LevelInfoList>("Data/Map01/LevelInfoList");
        // Level 2's third customer now arrives one unit before its second, breaking the rising
        // arrival times.
        levels.LevelList[1].CustomerDatas[2].CustomerCreationTime = levels.LevelList[1].CustomerDatas[1].CustomerCreationTime - 1;
        // Reversing the type list of level 1's first customer's first accepted item yields the
        // single-item error naming Food_0 before HotPlate_0.
        levels.LevelList[0].CustomerDatas[0].AcceptedItems[0].NewItemTypesEnum.Reverse();

        // Level 3 is selected first, so the check, which reports errors from levels 1 and 2, can
        // be seen to come back to it.
        FindDropdown(screen, "Level").value = 2;
        screen.Checker.CheckTheData();

        // The screen is back on level 3, and so is its dropdown.
        Assert.Equal(2, FindDropdown(screen, "Level").value);
        Assert.Equal("3", screen.Checker.levelText.text);
        // Only the two planted faults are reported; every other log line starting with Error would
        // fail this.
        Assert.Equal(new[]
        {
            "Error: Single Item Ordered with others. Map01 - Level01 - Customer01 => FoodTypes - Food_0, HotPlate_0",
            "Error: Level02 - Customer03 has error of NON-INCREASING Customer Time."
        }, EngineHost.LogLines.Where(l => l.StartsWith("Error")));
    }

    [Fact]
    public void EconomyCalculatorTotalsUpgradePricesAndAchievements()
    {
        TestScene.Reset();
        GameObject root = TestScene.Add("EconomyCalculator");
        // The root stays inactive until both panels and the dropdown are assigned, so the
        // calculator wakes with its parts present.
        root.SetActive(false);
        EconomyCalculator calculator = root.AddComponent<EconomyCalculator>();
        calculator.mapSelectionDropdown = TestScene.Add<Dropdown>("Maps", root.transform);
        calculator.currentUpgradePricesParent = BuildPricePanel("Current", root.transform, out Text[] current);
        calculator.totalUpgradePricesParent = BuildPricePanel("Total", root.transform, out Text[] total);
        root.SetActive(true);
        EngineHost.Step();

        // Map 1 levels 1-3: items 350/870/1750 and slots 350/700/1400 coins; map 2: 930/2020/4050.
        Assert.Equal(new[] { "1630", "0", "3590", "34", "7200", "71", "12420", "105", "-3500", "-70" }, total.Select(t => t.text));
        // Skipping the three level rows leaves map 1's sum row, 700 + 1570 + 3150 = 5420 coins,
        // and its achievements.
        Assert.Equal(new[] { "5420", "47", "-1500", "-30" }, current.Skip(6).Select(t => t.text));

        // Choosing map 2 refills the current panel: 930 + 2020 + 4050 = 7000 coins.
        calculator.mapSelectionDropdown.value = 1;
        Assert.Equal(new[] { "7000", "58", "-2000", "-40" }, current.Skip(6).Select(t => t.text));
    }

    [Fact]
    public void SaveSurvivesAReloadAndLevelsOpenAfterAStarredLevel()
    {
        TestScene.Reset();
        DataManager dataManager = new DataManager();
        // SetTheData(2) loads the Map02 save keys; with no stars yet only level 0 is open.
        dataManager.SetTheData(2);
        Assert.Equal(0, dataManager.GetLastUnlockedLevelId());
        string upgradeKey = dataManager.UpgradeInfo.UpgradeValues.Keys.First();

        SaveManager.Init();
        SaveManager.AddCoins(300);
        // 300 - 120 leaves 180 coins, which is why 180 passes and 181 fails below.
        SaveManager.DecreaseCoins(120);
        SaveManager.AddDiamonds(5);
        SaveManager.SetExperienceLevel(3);
        SaveManager.SaveIsMapPurchased("Map02", true);
        dataManager.LevelUnlockInfo.LevelStars[0] = 2;
        dataManager.LevelUnlockInfo.LevelStars[1] = 1;
        dataManager.LevelUnlockInfo.LevelStars[3] = 3;
        SaveManager.SaveLevelUnlockInfo("Map02", dataManager.LevelUnlockInfo);
        dataManager.MapInfo.TotalStarCount = 6;
        SaveManager.SaveMapInfo("Map02", "main", dataManager.MapInfo);
        dataManager.UpgradeInfo.UpgradeValues[upgradeKey] = 3;
        SaveManager.SaveMapUpgradeInfo("Map02", dataManager.UpgradeInfo);

        // Another folder has another save; coming back reads the file again.
        string folder = Application.persistentDataPath;
        EngineHost.SetPersistentDataPath(Path.Combine(folder, "other"));
        Assert.Equal(0, SaveManager.GetCoinCount());
        EngineHost.SetPersistentDataPath(folder);

        // 180 coins and 5 diamonds remain after the path switch, exactly enough for this check.
        Assert.True(SaveManager.HasSufficientCoinsAndDiamonds(180, 5));
        Assert.False(SaveManager.HasSufficientCoins(181));
        Assert.Equal(3, SaveManager.GetExperienceLevel());
        Assert.True(SaveManager.GetIsMapPurchased("Map02"));
        DataManager reloaded = new DataManager();
        // A second DataManager reads the same Map02 save, so these values come from the saved
        // star, map and upgrade data.
        reloaded.SetTheData(2);
        Assert.Equal(6, reloaded.MapInfo.TotalStarCount);
        Assert.Equal(3, reloaded.UpgradeInfo.UpgradeValues[upgradeKey]);
        // Stars on levels 0 and 1 open 1 and 2; level 3's star does not open it past level 2.
        Assert.Equal(2, reloaded.GetLastUnlockedLevelId());
        // Starring level 2 closes the gap, so the unlock now runs on to level 3.
        reloaded.LevelUnlockInfo.LevelStars[2] = 1;
        Assert.Equal(3, reloaded.GetLastUnlockedLevelId());
    }

    private static Dropdown FindDropdown(CheckerScreen screen, string name)
    {
        // Dropdowns are found by the child names BuildChecker gave them under the checker.
        return screen.Checker.transform.Find(name).GetComponent<Dropdown>();
    }

    // Five rows (three upgrade levels, their sum, the achievements) of coin and diamond texts.
    private static UpgradePricesParent BuildPricePanel(string name, Transform parent, out Text[] texts)
    {
        GameObject panel = TestScene.Add(name, parent);
        // Ten texts in child order: a coin and a diamond text for each of the five rows.
        texts = new Text[10];
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = TestScene.Add<Text>(name + i, panel.transform);
            texts[i].gameObject.AddComponent<PriceInfoText>();
        }
        // UpgradePricesParent is added after its ten texts exist.
        return panel.AddComponent<UpgradePricesParent>();
    }
}
