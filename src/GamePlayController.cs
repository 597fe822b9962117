/*
 * Runs one level of a customer-serving game. Awake collects customer and tip cells, registers
 * customer prefabs from Resources and loads map data. StartTheGame resets per-level counters and
 * starts MainCoroutine, which spawns customers by creation time, sends everyone out when the map
 * timer runs out, and ends the level once every cell is free. Static events announce start, pause,
 * resume, restart, quit and end; the controller subscribes its own ambience music and time-scale
 * reset to several of them. At level end it updates star, earnings and replay counts, logs
 * analytics, saves and updates achievements. StartTheGame needs Awake to have run first, since it
 * uses dataManager, menuManager and tutorialManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Garnorex.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
    #region Delegates

    public delegate void GamePlayEvent();

    /// <summary>
    /// Static events, so subscribers need no reference to the instance; handlers stay attached
    /// until removed, which is why OnDestroy removes each one Start added.
    /// </summary>
    public static event GamePlayEvent OnGameStart;
    public static event GamePlayEvent OnGamePause;
    public static event GamePlayEvent OnGameResume;
    public static event GamePlayEvent OnGameRestart;
    public static event GamePlayEvent OnEndOfGame;
    public static event GamePlayEvent OnGameQuit;

    //To distinguish between level end & before level end states
    public static event GamePlayEvent OnGameBeforeEndOfGame;

    //To distinguish between before and after of the Tweens stopped
    public static event GamePlayEvent OnResetGameMechanics;

    #endregion

    #region Declarations

    /// <summary>
    /// Assigned in Awake; if several controllers wake, the last one assigned is the one other code
    /// reaches.
    /// </summary>
    public static GamePlayController Instance;

    /// <summary>
    /// Selects the map data, ambience track, save keys such as Map01 and the Resources prefab
    /// folder; progress arrays are indexed with mapID - 1, so it counts from 1.
    /// </summary>
    public int mapID = 1;

    /// <summary>
    /// Handle of the running MainCoroutine, kept so StartTheGame, RestartEnum, GoToNextLevel,
    /// QuitTheGame and EndOfTheGame can stop it.
    /// </summary>
    private IEnumerator mainEnumInstance;

    /// <summary>
    /// Index of the next CustomerDatas entry to spawn; CallNewCustomer increments it before
    /// spawning entry index - 1, so afterwards it equals the number of customers called.
    /// </summary>
    private int currentCustomerDataIndex;

    /// <summary>
    /// Set once the last customer entry has been called or when the timer sends customers out;
    /// MainCoroutine then stops spawning and waits for every cell to empty.
    /// </summary>
    private bool noCustomerLeft;
    private int lastPlayedLevelID;
    /// <summary>
    /// Level clock in seconds advanced by MainCoroutine, clamped to totalMapTime and held still
    /// while a tutorial is active.
    /// </summary>
    private float gameTime;
    /// <summary>
    /// Set in StartTheGame to the last customer's creation time plus 65 seconds; for example, a
    /// last creation time of 120 gives 185.
    /// </summary>
    private float totalMapTime;
    private float goalMoney;
    private bool isGameFinished;
    /// <summary>
    /// Latched true by SetGameExperience; together with positive levelUpCoin and levelUpDiamond it
    /// routes EndOfTheGame to the level-up popup.
    /// </summary>
    private bool levelUpInGame;

    private int levelUpCoin;
    public int LevelUpCoin
    {
        get { return levelUpCoin; }
        set { levelUpCoin = value; }
    }
    private int levelUpDiamond;
    public int LevelUpDiamond
    {
        get { return levelUpDiamond; }
        set { levelUpDiamond = value; }
    }

    /// <summary>
    /// Keeps the time-out branch of MainCoroutine from calling SendOutCustomers more than once per
    /// level.
    /// </summary>
    private bool isCustomerSentOut;
    private int totalEarnings;
    private int inGameEarnings;
    private int tipEarnings;
    private int goalExperience;
    private int finalStarCount;
    private int totalCustomers;
    private int customersServed;

    private DataManager dataManager;
    public DataManager DataManager => dataManager;

    private GameTutorialManager tutorialManager;
    public GameTutorialManager TutorialManager => tutorialManager;

    private MenuSystem menuSystem;
    private MenuManager menuManager;
    private GarbageCell garbageCell;
    //List and Dictionaries
    private Dictionary<string, GameObject> prefabDictinary;
    /// <summary>
    /// Reshuffled after every spawn in CallNewCustomer, so list positions stop matching scene order
    /// once a level runs; the TipCell links set in Awake stay with each cell.
    /// </summary>
    private List<CustomerCell> customerCells;
    private List<GameObject> customerPrefabs;
    public List<GameObject> CustomerPrefabs => customerPrefabs;
    private List<CustomerCreationArea> customerCreationAreas;
    public List<CustomerCreationArea> CustomerCreationAreas { get { return customerCreationAreas; } set { customerCreationAreas = value; } }
    /// <summary>
    /// Replaced with a new empty list at each level start by InitializeTheValues.
    /// </summary>
    private List<int> usedPrefabIndexes;
    public List<int> UsedPrefabIndexes { get { return usedPrefabIndexes; } set { usedPrefabIndexes = value; } }
    /// <summary>
    /// Created empty in Awake and searched by prefab-name substring in ChangeUpgradable,
    /// ChangePrefabsOfUpgradable and the SlotType sprite lookup.
    /// </summary>
    private List<IUpgradable> upgradables;
    /// <summary>
    /// Every entry gets Upgrade() at each level start through SetLevelBasedUpgradables.
    /// </summary>
    private List<IUpgradable> levelBasedUpgradables;

    //getter-setter methods
    public MenuSystem MenuSystem => menuSystem;
    public MenuManager MenuManager => menuManager;

    public int LastPlayedLevelID => lastPlayedLevelID;

    public int FinalStarCount { get { return finalStarCount; } set { finalStarCount = value; } }
    public int TotalEarnings { get { return totalEarnings; } set { totalEarnings = value; } }
    public int InGameEarnings { get { return inGameEarnings; } set { inGameEarnings = value; } }
    public int TipEarnings { get { return tipEarnings; } set { tipEarnings = value; } }
    public int TotalCustomers { get { return totalCustomers; } set { totalCustomers = value; } }
    public int CustomersServed { get { return customersServed; } set { customersServed = value; } }
    public int GoalExperience { get { return goalExperience; } set { goalExperience = value; } }
    public float GoalMoney { get { return goalMoney; } set { goalMoney = value; } }

    public bool IsGameFinished => isGameFinished;

    public bool LevelUpInGame
    {
        get { return levelUpInGame; }
        set { levelUpInGame = value; }
    }

    public List<CustomerCell> CustomerCells => customerCells;
    public GarbageCell GarbageCell { get { return garbageCell; } set { garbageCell = value; } }
    public List<IUpgradable> Upgradables => upgradables;
    public List<IUpgradable> LevelBasedUpgradables => levelBasedUpgradables;
    public bool NoCustomerLeft => noCustomerLeft;

    #endregion

    private void Awake()
    {
        Instance = this;
        // Cells are collected in child order, and Awake pairs customer cell i with tip cell i by
        // that order.
        customerCells = new List<CustomerCell>(GetComponentsInChildren<CustomerCell>());

        var tipCells = GetComponentsInChildren<TipCell>();

        // Pairing happens only when there are at least as many tip cells as customer cells; with
        // fewer, no cell gets a tip cell here.
        if (tipCells.Length >= customerCells.Count)
        {
            for (int i = 0; i < customerCells.Count; i++)
            {
                customerCells[i].TipCell = tipCells[i];
            }
        }

        upgradables = new List<IUpgradable>();
        levelBasedUpgradables = new List<IUpgradable>();
        prefabDictinary = new Dictionary<string, GameObject>();
        // Both menus are searched under this object's parent, so the controller has to share a
        // parent with them.
        menuSystem = transform.parent.GetComponentInChildren<MenuSystem>();
        menuManager = transform.parent.GetComponentInChildren<MenuManager>();
        customerCreationAreas = new List<CustomerCreationArea>();
        customerPrefabs = new List<GameObject>();

        var index = 0;
        // Loads Customers/Customer_1, Customer_2 and onward until the first missing number, so the
        // numbering must have no gaps; each found prefab is registered with MF_AutoPool.
        while(true)
        {
            var asset = Resources.Load<GameObject>($"Customers/Customer_{index+1}");
            
            if(asset != null)
            {
                customerPrefabs.Add(asset);
                MF_AutoPool.InitializeSpawn(asset, 1, 1);
                index++;
            }
            else
            {
                break;
            }
        }

        // -1 marks that no level has been started yet.
        lastPlayedLevelID = -1;

        dataManager = new DataManager();
        // Map data is loaded once here; StartTheGame later picks a level within it.
        dataManager.SetTheData(mapID);

        tutorialManager = transform.parent.GetComponent<GameTutorialManager>();

        InitializeTheValues();
    }

    private void Start()
    {
        // Ambience starts paused; OnGameStart and OnGameResume switch it on.
        PauseAmbienceMusic();
        OnGameStart += PlayAmbienceMusic;
        OnGameResume += PlayAmbienceMusic;
        OnGamePause += PauseAmbienceMusic;
        // Restart, quit, end and before-end all route through CallOnResetGameMechanics, so
        // OnResetGameMechanics subscribers run with timeScale back at 1.
        OnGameRestart += CallOnResetGameMechanics;
        OnGameQuit += PauseAmbienceMusic;
        OnGameQuit += CallOnResetGameMechanics;
        OnEndOfGame += PauseAmbienceMusic;
        OnEndOfGame += CallOnResetGameMechanics;
        OnGameBeforeEndOfGame += PauseAmbienceMusic;
        OnGameBeforeEndOfGame += CallOnResetGameMechanics;

        GameStateManager.Instance.CurrentGameState = GameState.InGameMenu;
    }

    private void OnDestroy()
    {
        // Mirrors Start's subscriptions; the events are static and would otherwise keep calling
        // into a destroyed controller.
        OnGameStart -= PlayAmbienceMusic;
        OnGameResume -= PlayAmbienceMusic;
        OnGamePause -= PauseAmbienceMusic;
        OnGameRestart -= CallOnResetGameMechanics;
        OnGameQuit -= PauseAmbienceMusic;
        OnGameQuit -= CallOnResetGameMechanics;
        OnEndOfGame -= PauseAmbienceMusic;
        OnEndOfGame -= CallOnResetGameMechanics;
        OnGameBeforeEndOfGame -= PauseAmbienceMusic;
        OnGameBeforeEndOfGame -= CallOnResetGameMechanics;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // When focus returns with an item still being dragged, its drag is ended, so a drag
            // begun before focus was lost does not stay open.
            if (DragAndDropItem.draggedItem != null)
            {
                DragAndDropItem.draggedItem.EndDragJob();
            }
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
    }
    private void CallOnResetGameMechanics()
    {
        // Restores timeScale before raising the event, since PauseTheGame may have left it at 0.
        Time.timeScale = 1f;
        if(OnResetGameMechanics != null)
            OnResetGameMechanics();
    }

    /// <summary>
    /// Resets per-level counters and flags; totalCustomers, totalMapTime, goalMoney and
    /// goalExperience are left alone and set by StartTheGame instead.
    /// </summary>
    private void InitializeTheValues()
    {
        customersServed = 0;
        currentCustomerDataIndex = 0;

        gameTime = 0.0f;
        totalEarnings = 0;
        inGameEarnings = 0;
        tipEarnings = 0;

        finalStarCount = 0;
        levelUpCoin = 0;
        levelUpDiamond = 0;

        usedPrefabIndexes = new List<int>();

        isGameFinished = false;
        noCustomerLeft = false;
        levelUpInGame = false;
        isCustomerSentOut = false;
    }

    public void PlayAmbienceMusic()
    {
        SoundManagerWwise.Instance.PlayAmbienceMusic(mapID);
    }

    public void PauseAmbienceMusic()
    {
        SoundManagerWwise.Instance.PauseAmbienceMusic(mapID);
    }

    /// <summary>
    /// Per-frame level loop: after each frame it takes one action in priority order (spawn while
    /// customers remain and time is left, send everyone out once time runs out, or try to end once
    /// none are left), then advances the clock and the timer bar.
    /// </summary>
    private IEnumerator MainCoroutine()
    {
        yield return new WaitForEndOfFrame();

        gameTime = 0;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if(!noCustomerLeft && gameTime < totalMapTime)
            {
                CallNewCustomer();
            }
            else if(gameTime >= totalMapTime && !isCustomerSentOut)
            {
                // Runs once gameTime reaches totalMapTime; SendOutCustomers also sets
                // noCustomerLeft, so from the next frame the loop falls through to the EndGame
                // branch.
                SendOutCustomers();
            }
            else if(noCustomerLeft)
            {
                EndGame();
            }
            if (!tutorialManager.IsTutorialActive)
            {
                // Time.deltaTime is scaled, so the clock stops while timeScale is 0; the sum is
                // clamped, for example 184.99 + 0.02 with a 185 limit becomes 185.
                gameTime = gameTime + Time.deltaTime >= totalMapTime ? totalMapTime : gameTime + Time.deltaTime;
            }
            // Fill runs from 1 at level start down to 0 when gameTime reaches totalMapTime.
            menuManager.RemainingTimeBar.fillAmount = (totalMapTime - gameTime) / totalMapTime;

        }
    }

    public void CallNewCustomer()
    {
        if(dataManager.LevelInfo.CustomerDatas == null)
        {
            Debug.LogError("Customer Data is null in Level Info");
            return;
        }
        
        // During a tutorial, creation times are ignored and a customer comes only when every cell
        // is free and no tip is waiting; otherwise the next entry waits until gameTime reaches its
        // CustomerCreationTime.
        if (TutorialManager.IsTutorialActive)
        {
            for (int i = 0; i < customerCells.Count; i++)
            {
                if (!customerCells[i].IsCellAvailable() || customerCells[i].TipCell.IsActive)
                {
                    return;
                }
            }
        }
        else if (dataManager.LevelInfo.CustomerDatas[currentCustomerDataIndex].CustomerCreationTime > gameTime)
        {
            return;
        }

        // Picks the last free cell in the current list order; because the list is reshuffled after
        // each spawn, the chosen seat varies.
        int emptyCell = -1;
        for (int i = 0; i < customerCells.Count; i++)
        {
            if (customerCells[i].IsCellAvailable())
            {
                emptyCell = i;
            }
        }

        if (emptyCell >= 0)
        {
            // The index advances before use, so entry index - 1 is spawned; with 5 entries, the
            // fifth call takes entry 4, moves the index to 5 and sets noCustomerLeft.
            currentCustomerDataIndex++;
            // With the Cheater option, a level is capped at three customers by flagging none left
            // once the index reaches 3.
            if(currentCustomerDataIndex >= dataManager.LevelInfo.CustomerDatas.Count ||
                (Cheater.IsActive && Cheater.Instance.CheaterOptions.EnableLessCustomer && currentCustomerDataIndex >= 3))
            {
                noCustomerLeft = true;
            }
            customerCells[emptyCell].CallNewCustomer(dataManager.LevelInfo.CustomerDatas[currentCustomerDataIndex - 1]);
            ListShuffler.Shuffle<CustomerCell>(customerCells);
        }
    }

    private void SendOutCustomers()
    {
        // Every occupied cell's customer walks out and its tip is taken, so the level can finish
        // once the cells free up.
        for (int i = 0; i < customerCells.Count; i++)
        {
            if (!customerCells[i].IsCellAvailable())
            {
                customerCells[i].WalkCustomerOutOfTheScene();
                customerCells[i].TipCell.TakeTheTip();
            }
        }
        noCustomerLeft = true;
        isCustomerSentOut = true;
    }

    private void EndGame()
    {
        // True only if every cell is free; until then MainCoroutine calls this again each frame.
        bool theGameIsReady = true;
        for (int i = 0; i < customerCells.Count; i++)
        {
            theGameIsReady = customerCells[i].IsCellAvailable() && theGameIsReady;
        }
        if (theGameIsReady && !tutorialManager.IsTutorialActive)
        {
            EndOfTheGame();
        }
    }

    public void ChangeCustomerCount()
    {
        // Shows customers not yet called; for example, 12 total with 5 taken shows 7.
        menuManager.CustomerNumberText.text = (totalCustomers - currentCustomerDataIndex).ToString();
    }

    /// <summary>
    /// Both overloads forward to MenuManager with a fixed 1f first argument; the second one also
    /// passes a start position.
    /// </summary>
    public void SetTotalInGameCoin(int currentMoney, int updatedMoney)
    {
        menuManager.SetTotalInGameCoin(1f, currentMoney, updatedMoney);
    }
    public void SetTotalInGameCoin(int currentMoney, int updatedMoney, Vector3 startPos)
    {
        menuManager.SetTotalInGameCoin(1f, currentMoney, updatedMoney, startPos);
    }


    public void SetGameExperience(int currentExperience, int updatedExperience, bool levelUp)
    {
        menuManager.SetTotalExperience(currentExperience, updatedExperience, levelUp);
        // levelUpInGame is only raised here and stays set until InitializeTheValues clears it for
        // the next level.
        if (levelUp)
        {
            levelUpInGame = levelUp;
        }
    }

    private float GetLastCustomerCreationTime()
    {
        // Reads the entry at totalCustomers - 1, so totalCustomers must already be set and the
        // list must not be empty.
        return dataManager.LevelInfo.CustomerDatas[totalCustomers - 1].CustomerCreationTime;
    }

    public void StartTheGame(int levelID)
    {
        if (CommonVariables.Instance.IsFirstOpen)
        {
            CommonVariables.Instance.IsFirstOpen = false;            
        }

        // Stops a previous run so two loops never advance the same level.
        if (mainEnumInstance != null)
        {
            StopCoroutine(mainEnumInstance);
        }

        lastPlayedLevelID = levelID;

        // Level data has to be selected before the customer count, time limit and goal are read
        // from it.
        dataManager.SetLevelInfo(levelID);

        totalCustomers = dataManager.LevelInfo.CustomerDatas.Count;
        menuManager.CustomerNumberText.text = totalCustomers.ToString();
        menuManager.TotalCoinText.text = "0";

        // Runs after totalCustomers is set, since it leaves that field alone, and before the loop
        // starts, so the loop begins from zeroed counters.
        InitializeTheValues();

        SetLevelBasedUpgradables();

        // Allows 65 seconds after the last scheduled customer; a last creation time of 90 makes
        // totalMapTime 155.
        totalMapTime = GetLastCustomerCreationTime() + 65f;
        goalMoney = dataManager.LevelInfo.goalPrice;
        // Clears drag state left over from a previous level.
        DragAndDropItem.draggedItem = null;
        DragAndDropItem.attachedCell = null;
        DragAndDropItem.isDropped = false;

        goalExperience = CommonDataManager.Instance.GetExperienceValue(SaveManager.GetExperienceLevel());

        Time.timeScale = 1.0f;//Because somehow its scale sometimes getting near to 0 zero before start of the game

        // Raised before the loop starts; through Start's subscription this also starts the
        // ambience music.
        if(OnGameStart != null)
            OnGameStart();

        mainEnumInstance = MainCoroutine();
        StartCoroutine(mainEnumInstance);

        // The tutorial runs when the Cheater option forces it or when this level's stored stars
        // are 0 or less.
        if((Cheater.IsActive && Cheater.Instance.CheaterOptions.EnableTutorial) || this.DataManager.LevelUnlockInfo.LevelStars[LastPlayedLevelID] <= 0)
        {
            tutorialManager.Init();
            tutorialManager.StartTutorial(null);
        }

        //SendAnalytics        
        MapInfo mapInfo = dataManager.MapInfo;
        // Level names use two-digit numbers counting from 1, so map 1 with level ID 0 gives
        // Map01_Level01.
        AnalyticsBroadcaster.LogCustomEvent(
            AnalyticsEvents.Events.Level_Start.ToString(),
            string.Format("Map{0:D2}_Level{1:D2}", mapID, lastPlayedLevelID + 1),
            1.0f,
            new Dictionary<string, double> 
            {
                { AnalyticsEvents.EventDataKeys.Item_Upgrades.ToString(),  mapInfo.UpgradedItemCount}, 
                { AnalyticsEvents.EventDataKeys.Slot_Upgrades.ToString(),  mapInfo.UpgradedSlotCount}
            },
            null);
    }

    public void RestartTheLevel()
    {
        // Started by name so the restart can wait a frame before the level is rebuilt.
        StartCoroutine("RestartEnum");
    }

    private IEnumerator RestartEnum()
    {
        // Without OnGameRestart subscribers, the stop and the frame wait are skipped; StartTheGame
        // still stops the old loop itself.
        if (OnGameRestart != null)
        {
            OnGameRestart();

            if (mainEnumInstance != null)
            {
                StopCoroutine(mainEnumInstance);
            }

            yield return new WaitForEndOfFrame();
        }

        StartTheGame(lastPlayedLevelID);
    }

    public void GoToNextLevel()
    {
        // Stops the loop and raises OnGameQuit, which pauses ambience and resets mechanics, then
        // shows the UpgradeMenu; no level is started here.
        if (mainEnumInstance != null)
        {
            StopCoroutine(mainEnumInstance);
        }

        if (OnGameQuit != null)
            OnGameQuit();

        menuSystem.ShowScreen(menuSystem.GetScreen("UpgradeMenu"), 0.5f);
    }

    public void PauseTheGame()
    {
        // With timeScale 0, MainCoroutine's scaled clock stops advancing.
        Time.timeScale = 0f;
        if (OnGamePause != null)
            OnGamePause();
    }

    public void ResumeTheGame()
    {
        Time.timeScale = 1f;
        if (OnGameResume != null)
            OnGameResume();
    }

    public void QuitTheGame()
    {
        if (mainEnumInstance != null)
        {
            StopCoroutine(mainEnumInstance);
        }

        if (OnGameQuit != null)
            OnGameQuit();
    }

    public void EndOfTheGame()
    {
        // Set before any screen is shown so readers of IsGameFinished see the level as over during
        // the transition.
        isGameFinished = true;

        if (mainEnumInstance != null)
        {
            StopCoroutine(mainEnumInstance);
        }

        // The level-up popup path raises OnGameBeforeEndOfGame and plays the level-up sound
        // without saving progress; the RestartMenu path saves progress and raises OnEndOfGame.
        if(levelUpInGame && levelUpCoin > 0 && levelUpDiamond > 0)
        {
            menuSystem.ShowScreen(menuSystem.GetScreen("LevelUpPopupMenu"), 0.5f, () =>
            {
                CallBeforeEndOfTheGameScreen();
                SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.level_up);
            });
        }
        else
        {
            menuSystem.ShowScreen(menuSystem.GetScreen("RestartMenu"), 0.5f, () =>
            {
                UpgradeMapInfoOnEndOfTheGame();
                // Invoked without a null check; Start's two subscriptions keep it non-null while
                // this controller is alive.
                OnEndOfGame();
            });
        }
    }
    
    public void CallBeforeEndOfTheGameScreen()
    {
        if (OnGameBeforeEndOfGame != null)
            OnGameBeforeEndOfGame();
    }

    private void UpgradeMapInfoOnEndOfTheGame()
    {
        //Load Info
        LevelUnlockInfo levelUnlockInfo = dataManager.LevelUnlockInfo;
        MapInfo mapInfo = dataManager.MapInfo;
        ProgressInfo progressInfo = CommonDataManager.Instance.CommonProgressInfo;

        //Save Analytics Info for Levels Replay
        if (levelUnlockInfo.LevelStars[lastPlayedLevelID] < 3)
            levelUnlockInfo.PlayCountForStar[lastPlayedLevelID]++;

        // The play count above grows only while the level has fewer than 3 stars, and is reset to
        // 0 when the level is first passed; earnings and served customers accumulate across every
        // play of the map.
        mapInfo.TotalServedCustomers += customersServed;
        mapInfo.EarnedMoney += totalEarnings;

        //Analytics -------
        AnalyticsBroadcaster.LogCustomEvent(
            AnalyticsEvents.Events.Level_End.ToString(),
            string.Format("Map{0:D2}_Level{1:D2}", mapID, lastPlayedLevelID+1),
            (float)totalEarnings,
            new Dictionary<string, double> { 
                { AnalyticsEvents.EventDataKeys.Successful_Customers.ToString(), customersServed},
                { AnalyticsEvents.EventDataKeys.Failed_Customers.ToString(), totalCustomers - customersServed }, 
                { AnalyticsEvents.EventDataKeys.Time_Left.ToString(), totalMapTime - gameTime} 
            },
            null);
        //---Analytics

        if (levelUnlockInfo.LevelStars[lastPlayedLevelID] < finalStarCount)
        {
            // Stars and map totals change only when this play beats the stored star count, and the
            // totals are then rebuilt from every level rather than adjusted.
            int previousStarCount = levelUnlockInfo.LevelStars[lastPlayedLevelID];
            levelUnlockInfo.LevelStars[lastPlayedLevelID] = finalStarCount;
            mapInfo.CompletedLevelCount = 0;
            mapInfo.TotalStarCount = 0;
            // Indexed by star count 0 to 3, so slot s counts the levels holding s stars.
            mapInfo.StarCountForLevels = new int[4];

            //From the levelUnlockInfo instance because if map gets expanded in future, LevelCount should increase
            for (int i = 0; i < dataManager.LevelUnlockInfo.LevelStars.Length; i++)
            {
                // Values outside 0 to LevelStars.Length - 1 are logged and skipped.
                if (dataManager.LevelUnlockInfo.LevelStars[i] >= 0 &&
                    dataManager.LevelUnlockInfo.LevelStars[i] < dataManager.LevelUnlockInfo.LevelStars.Length)
                {
                    // For stars {3, 1, 0}, slots 3, 1 and 0 each gain one, giving
                    // CompletedLevelCount 2 and TotalStarCount 4.
                    mapInfo.StarCountForLevels[dataManager.LevelUnlockInfo.LevelStars[i]]++;
                    if (dataManager.LevelUnlockInfo.LevelStars[i] > 0)
                    {
                        mapInfo.CompletedLevelCount++;
                        mapInfo.TotalStarCount += dataManager.LevelUnlockInfo.LevelStars[i];
                    }
                }
                else
                {
                    Debug.Log("There is a nonacceptable value in LevelUnlockInfo - LevelStars element" + i);
                }
            }

            // Progress arrays hold one entry per map starting at index 0, hence mapID - 1.
            progressInfo.CompletedLevelCounts[mapID - 1] = mapInfo.CompletedLevelCount;
            progressInfo.TotalStarCounts[mapID - 1] = mapInfo.TotalStarCount;
            progressInfo.PlayCountForExp++;

            //Analytics -------
            if (previousStarCount <= 0)
            {
                //To pass
                if (mapInfo.CompletedLevelCount % 5 == 0)
                {
                    // On the first pass of a level, every fifth completed level triggers a
                    // five-level progress report.
                    After5LevelCompletedAnalytics(mapInfo);
                }

                // Reports how many plays it took to pass, then clears the count.
                PlayedLevelCountAnalytics("ToPass", lastPlayedLevelID, levelUnlockInfo.PlayCountForStar[lastPlayedLevelID]);
                levelUnlockInfo.PlayCountForStar[lastPlayedLevelID] = 0;
                // Passing the last index of LevelStars sends the map-end report.
                if (lastPlayedLevelID >= levelUnlockInfo.LevelStars.Length - 1)
                {
                    //Last Level Is Completed
                    After40LevelCompletedAnalytics(mapInfo);
                }
            }
            // The two- and three-star reports send the play count gathered since the count was
            // last cleared.
            if (finalStarCount == 2)
            {
                //To get 2 starts
                PlayedLevelCountAnalytics("For2Stars", lastPlayedLevelID, levelUnlockInfo.PlayCountForStar[lastPlayedLevelID]);
            }
            if (finalStarCount == 3)
            {
                //To get 3 starts
                PlayedLevelCountAnalytics("For3Stars", lastPlayedLevelID, levelUnlockInfo.PlayCountForStar[lastPlayedLevelID]);
            }
            //---Analytics
        }        
                
        //Save Info
        SaveManager.SaveProgressInfo(progressInfo);
        // Saved under a key such as Map01; the "main" slot holds the running totals, kept apart
        // from the "prev" snapshot used by the five-level report.
        SaveManager.SaveMapInfo(String.Format("Map{0:D2}", mapID), "main", mapInfo);
        SaveManager.SaveLevelUnlockInfo(String.Format("Map{0:D2}", mapID), levelUnlockInfo);
        
        UpdateAchievements(mapInfo);
    }

    /// <summary>
    /// Logs a Level_Replay event whose value is the play count and whose string data names the star
    /// goal.
    /// </summary>
    private void PlayedLevelCountAnalytics(string goalStars, int levelId, int playCount)
    {
        AnalyticsBroadcaster.LogCustomEvent(
            AnalyticsEvents.Events.Level_Replay.ToString(),
            string.Format("Map{0:D2}_Level{1:D2}", mapID, levelId + 1),
            (float)playCount,
            new Dictionary<string, double>(),
            new Dictionary<string, string> {
                { AnalyticsEvents.EventDataKeys.Goal_Star_Count.ToString(), goalStars }
            });
    }

    /// <summary>
    /// Sums stars as level count times star value over slots 1 to 3, so 10 one-star and 30
    /// three-star levels give 100; Completed_Levels is always sent as 40.
    /// </summary>
    private void After40LevelCompletedAnalytics(MapInfo mapInfo)
    {
        int totalEarnedStar = 0;
        for (int j = 1; j < mapInfo.StarCountForLevels.Length; j++)
        {
            totalEarnedStar += mapInfo.StarCountForLevels[j] * j;
        }

        AnalyticsBroadcaster.LogCustomEvent(
            AnalyticsEvents.Events.Progress_Info.ToString(),
            string.Format("Map{0:D2}_End", mapID),
            (float)mapInfo.EarnedMoney,
            new Dictionary<string, double>
            {
                { AnalyticsEvents.EventDataKeys.Completed_Levels.ToString(), 40 },
                { AnalyticsEvents.EventDataKeys.Earned_Stars.ToString(), totalEarnedStar },
                { AnalyticsEvents.EventDataKeys.Served_Customers.ToString(), mapInfo.TotalServedCustomers },
                { AnalyticsEvents.EventDataKeys.Coins_Item_Upg.ToString(), mapInfo.SpentCoinsToItemUpgrade },
                { AnalyticsEvents.EventDataKeys.Diamonds_Item_Upg.ToString(), mapInfo.SpentDiamondsToItemUpgrade },
                { AnalyticsEvents.EventDataKeys.Coins_Slot_Upg.ToString(), mapInfo.SpentCoinsToSlotUpgrade },
                { AnalyticsEvents.EventDataKeys.Diamonds_Slot_Upg.ToString(), mapInfo.SpentDiamondsToSlotUpgrade },
                { AnalyticsEvents.EventDataKeys.Item_Upgrades.ToString(), mapInfo.UpgradedItemCount },
                { AnalyticsEvents.EventDataKeys.Slot_Upgrades.ToString(), mapInfo.UpgradedSlotCount }
            },
            null);
    }

    /// <summary>
    /// Reports the change since the "prev" snapshot as differences, then saves the current info as
    /// the new snapshot; without a snapshot, an empty MapInfo sized to the level list is saved and
    /// used, so the first report covers all progress so far.
    /// </summary>
    private void After5LevelCompletedAnalytics(MapInfo mapInfo)
    {
        int totalEarnedStar = 0;
        for (int j = 1; j < mapInfo.StarCountForLevels.Length; j++)
        {
            totalEarnedStar += mapInfo.StarCountForLevels[j] * j;
        }

        MapInfo prevMapInfo = SaveManager.GetMapInfo(String.Format("Map{0:D2}", mapID), "prev");
        if (prevMapInfo == null)
        {
            prevMapInfo = new MapInfo(dataManager.LevelInfoList.LevelList.Count);
            SaveManager.SaveMapInfo(String.Format("Map{0:D2}", mapID), "prev", prevMapInfo);
        }

        int prevTotalEarnedStar = 0;
        for (int j = 1; j < prevMapInfo.StarCountForLevels.Length; j++)
        {
            prevTotalEarnedStar += prevMapInfo.StarCountForLevels[j] * j;
        }

        // The label spans the last five completed levels, so CompletedLevelCount 10 on map 1 gives
        // Map01_Level06_to_10.
        AnalyticsBroadcaster.LogCustomEvent(
            AnalyticsEvents.Events.Progress_Info.ToString(),
            string.Format("Map{0:D2}_Level{1:D2}_to_{2:D2}", mapID, mapInfo.CompletedLevelCount - 4, mapInfo.CompletedLevelCount),
            (float)mapInfo.EarnedMoney,
            new Dictionary<string, double>
            {
                { AnalyticsEvents.EventDataKeys.Completed_Levels.ToString(), 5 },
                { AnalyticsEvents.EventDataKeys.Earned_Stars.ToString(), totalEarnedStar - prevTotalEarnedStar},
                { AnalyticsEvents.EventDataKeys.Served_Customers.ToString(), mapInfo.TotalServedCustomers - prevMapInfo.TotalServedCustomers },
                { AnalyticsEvents.EventDataKeys.Coins_Item_Upg.ToString(), mapInfo.SpentCoinsToItemUpgrade - prevMapInfo.SpentCoinsToItemUpgrade },
                { AnalyticsEvents.EventDataKeys.Diamonds_Item_Upg.ToString(), mapInfo.SpentDiamondsToItemUpgrade - prevMapInfo.SpentDiamondsToItemUpgrade },
                { AnalyticsEvents.EventDataKeys.Coins_Slot_Upg.ToString(), mapInfo.SpentCoinsToSlotUpgrade - prevMapInfo.SpentCoinsToSlotUpgrade },
                { AnalyticsEvents.EventDataKeys.Diamonds_Slot_Upg.ToString(), mapInfo.SpentDiamondsToSlotUpgrade - prevMapInfo.SpentDiamondsToSlotUpgrade },
                { AnalyticsEvents.EventDataKeys.Item_Upgrades.ToString(), mapInfo.UpgradedItemCount - prevMapInfo.UpgradedItemCount },
                { AnalyticsEvents.EventDataKeys.Slot_Upgrades.ToString(), mapInfo.UpgradedSlotCount - prevMapInfo.UpgradedSlotCount }
            },
            null);

        SaveManager.SaveMapInfo(String.Format("Map{0:D2}", mapID), "prev", mapInfo);
    }
    
    /// <summary>
    /// Finds the AchievementManager in the scene on each call; "3star" is the map-wide count of
    /// three-star levels, while served and nonserved come from this play only.
    /// </summary>
    private void UpdateAchievements(MapInfo mapInfo)
    {
        AchievementManager achievementManager = FindObjectOfType<AchievementManager>();
        if(achievementManager == null)
        {
            Debug.LogError("AchievementManager is missing in the map!");
        }
        else
        {
            Dictionary<string, int> achievementStats = new Dictionary<string, int>();

            achievementStats.Add("3star", mapInfo.StarCountForLevels[3]);
            achievementStats.Add("served", customersServed);
            achievementStats.Add("nonserved", totalCustomers - customersServed);
            achievementStats.Add("completedlevels", mapInfo.CompletedLevelCount);

            achievementManager.UpdateAchievements(achievementStats);
            achievementManager.SaveAchievements();
        }        
    }

    /// <summary>
    /// Refreshes upgrade info, upgrades each upgradable whose prefab name contains the given name,
    /// and swaps the pooled prefab when the name parses to a food type other than the Garbage value
    /// passed to Parse.
    /// </summary>
    public void ChangePrefabsOfUpgradable(string objectTypeName)
    {
        dataManager.ChangeUpgradeInfo(mapID);
        //For the objects in the scene but not stored in GameplayManager
        //For example: Sauce Cell

        FoodTypeData parsedData = FoodTypeData.Parse(objectTypeName, FoodType_Part1.Garbage);

        foreach (var item in upgradables)
        {
            if (item.GetPrefabName().Contains(objectTypeName))
            {
                item.Upgrade();
            }
        }

        if (parsedData.foodTypePart1 != FoodType_Part1.Garbage)
        {
            ChangePoolItem(parsedData);
        }
    }
        
    /// <summary>
    /// Works only for food types already cached by SpawnNewPool; it prefers an UpgradableImage
    /// sprite under the DragAndDropItem, else the item's own Image sprite, and returns null when
    /// either lookup fails.
    /// </summary>
    public Sprite UpgradeSpriteGetter(FoodTypeData foodType)
    {
        if(prefabDictinary.TryGetValue(foodType.ToString(), out GameObject go))
        {
            if(go.GetComponentInChildren<DragAndDropItem>() != null &&
                go.GetComponentInChildren<DragAndDropItem>().GetComponent<Image>() != null)
            {
                DragAndDropItem item = go.GetComponentInChildren<DragAndDropItem>();
                UpgradableImage upgradableImage = item.GetComponentInChildren<UpgradableImage>();
                return upgradableImage != null ? upgradableImage.GetComponent<Image>().sprite :
                    item.GetComponent<Image>().sprite;
            }

            return null;
        }
        return null;
    }
    
    /// <summary>
    /// Returns the first upgradable whose prefab name contains the slot type's name, with its
    /// no-multiplier flag; returns null and false when none match.
    /// </summary>
    public Sprite UpgradeSpriteGetter(SlotType slotType, out bool noMultiplierNeeded)
    {
        noMultiplierNeeded = false;

        foreach (var item in upgradables)
        {
            if (item.GetPrefabName().Contains(slotType.ToString()))
            {
                noMultiplierNeeded = item.NoMultiplierForUpgradeMenu();
                return item.GetSprite();
            }
        }
        return null;
    }

    /// <summary>
    /// Same name match as ChangePrefabsOfUpgradable but without refreshing upgrade info or swapping
    /// pools.
    /// </summary>
    public void ChangeUpgradable(string upgradableTypeName)
    {
        foreach (var item in upgradables)
        {
            if (item.GetPrefabName().Contains(upgradableTypeName))
            {
                item.Upgrade();
            }
        }
    }

    private void SetLevelBasedUpgradables()
    {
        foreach (var item in levelBasedUpgradables)
        {
            item.Upgrade();
        }
    }

    /// <summary>
    /// Spawns only food types already cached by SpawnNewPool; any other type returns null.
    /// </summary>
    public GameObject SpawnNewItem(FoodTypeData foodType)
    {
        if (prefabDictinary.TryGetValue(foodType.ToString(), out GameObject gO))
        {
            return MF_AutoPool.Spawn(gO);
        }
        return null;
    }

    /// <summary>
    /// Loads Prefabs/MapNN/&lt;name&gt; &lt;level&gt;, so map 2 at upgrade level 3 uses the Map02
    /// folder and a trailing 3; after the first call the cached prefab is returned unchanged, and
    /// ChangePoolItem handles later level changes.
    /// </summary>
    public GameObject SpawnNewPool(FoodTypeData foodType)
    {
        string foodTypeString = dataManager.GetFoodTypeString(foodType);
        // A missing key leaves upgradeValue at 0, which falls through to the error log.
        dataManager.UpgradeInfo.UpgradeValues.TryGetValue(foodType.ToString(), out int upgradeValue);
        if (upgradeValue > 0)
        {
            if (!prefabDictinary.TryGetValue(foodType.ToString(), out GameObject go))
            {
                go = Resources.Load(string.Format("Prefabs/Map{0:D2}/{1} {2}", mapID, foodTypeString, upgradeValue)) as GameObject;
                prefabDictinary.Add(foodType.ToString(), go);
                MF_AutoPool.InitializeSpawn(go, 4, 6);
            }

            return go;
        }

        Debug.Log("There is a problem with prefabName in UpgradeInfo: " + foodTypeString);
        return null;
    }

    /// <summary>
    /// Acts only on food types already cached; the old pool is removed and the new prefab pooled
    /// only when the loaded asset differs, so an unchanged upgrade level leaves the pool as it is.
    /// </summary>
    private void ChangePoolItem(FoodTypeData foodType)
    {
        string foodTypeString = dataManager.GetFoodTypeString(foodType);
        dataManager.UpgradeInfo.UpgradeValues.TryGetValue(foodType.ToString(), out int upgradeValue);

        if (upgradeValue > 0)
        {
            if (Instance.prefabDictinary.TryGetValue(foodType.ToString(), out GameObject go))
            {
                GameObject newGO = Resources.Load(string.Format("Prefabs/Map{0:D2}/{1} {2}", mapID, foodTypeString, upgradeValue)) as GameObject;
                if (go != newGO)
                {
                    MF_AutoPool.RemovePool(go);
                    prefabDictinary[foodType.ToString()] = newGO;
                    MF_AutoPool.InitializeSpawn(newGO, 4, 6);
                }
            }
        }
        else
        {
            Debug.Log("There is a problem with prefabName in UpgradeInfo");
        }
    }
}
