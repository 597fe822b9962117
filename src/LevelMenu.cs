/*
 * Builds and refreshes the level-select list. Start spawns one button per stored level star entry
 * and lets ButtonListManager register them. It then locks each button whose previous level has no
 * stars. Later enables repeat that pass, scroll to the last opened level after a short delay, and
 * update achievement progress once achievement data has loaded. PlayTheGame starts the last
 * unlocked level or, with the cheat option, the level after the last one played.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour 
{
    public GameObject levelButtonObject;
    private ButtonListManager buttonListManager;
    /// <summary>
    /// Set at the end of Start; OnEnable runs before Start on first activation and must not touch
    /// buttons that do not exist yet.
    /// </summary>
    private bool startFlag = false;
    /// <summary>
    /// Seeded from saved data in Start, then overwritten by ArrangeButtonSettings with the ItemID
    /// of the last unlocked button; RelocateTheScroll snaps to it.
    /// </summary>
    private int lastOpenedLevelId;

    private ScrollRectController scrollRectController;
    private int[] levelStarArray = null;

    private void Awake()
    {
		//set variables
		buttonListManager= GetComponentInChildren<ButtonListManager>();
		scrollRectController= GetComponentInChildren<ScrollRectController>();
    }

    void Start()
    {
        lastOpenedLevelId = GamePlayController.Instance.DataManager.GetLastUnlockedLevelId();

		levelStarArray= GamePlayController.Instance.DataManager.LevelUnlockInfo.LevelStars;
		
        for (int i = 0; i < levelStarArray.Length; i++)
		{

			// One button per star entry, so ButtonTypeArray indices line up with star array
			// indices in UpdateTheButtons.
			Instantiate(levelButtonObject, buttonListManager.transform, false);
		}
		
		startFlag=true;

        buttonListManager.SetButtons();

        UpdateTheButtons();

    }

    private void RelocateTheScroll()
    {
        // Snaps to lastOpenedLevelId out of levelStarArray.Length entries, only when star data
        // exists and the scroll view is active.
        if (levelStarArray != null)
            if (scrollRectController != null)
                if (scrollRectController.gameObject.activeSelf == true)
                    StartCoroutine(scrollRectController.SnapToIndexAnim(lastOpenedLevelId, levelStarArray.Length));
    }
     
    void UpdateTheButtons()
    {
        int[] starArray = GamePlayController.Instance.DataManager.LevelUnlockInfo.LevelStars;
        // Index 0 gets a previous value of 1, so the first level is never locked. For example,
        // stars [3,1,0,0] unlock buttons 0, 1 and 2 and lock button 3, because level 2 before it
        // has zero stars.
        int previousStarValue = 1;

        ArrangeButtonSettings(buttonListManager.ButtonTypeArray[0].GetComponent<LevelButton>(), previousStarValue, starArray[0]);//button with index 0 is always unlocked

        for (int i = 1; i < starArray.Length; i++)
        {
            previousStarValue = starArray[i - 1];
            ArrangeButtonSettings(buttonListManager.ButtonTypeArray[i].GetComponent<LevelButton>(), previousStarValue, starArray[i]);
        }
    }

    void OnEnable()
    {
		if(startFlag==true)
        if(buttonListManager.ButtonTypeArray.Length>0)
			UpdateTheButtons();

        // Invoke finds the method by its name string, so renaming RelocateTheScroll without
        // changing this string silently stops the scroll.
        if (isActiveAndEnabled)
            Invoke("RelocateTheScroll", 0.3f);


        AchievementManager achievementManager = FindObjectOfType<AchievementManager>();

        //if any active achievement panel, updat start situation according to it!

        if (achievementManager != null)
        {
            if (achievementManager.HasLoadedBefore)
            {
                //update always
                UpdateInitialAchivements();
            }
            else
            { 
                // If achievements have not loaded yet, the update waits for the load callback; a
                // new listener is registered on each such enable.
                achievementManager.RegisterOnLoadListener(() =>
                {
                    UpdateInitialAchivements();
                });
            }
        }
    }

    void UpdateInitialAchivements()
    {
        //INITIAL ACHIEVEMENT SITUATION
        AchievementUpdateHelper.UpdateUpgradeStars();

        AchievementUpdateHelper.UpdateLevelAchievements();
    }

    public void PlayTheGame()//plays the last unblocked level
    {
        GamePlayController.Instance.MenuSystem.ShowScreen("GameMenu");

        // Cheat path: it starts the level after the last played one only when that id is between 0
        // and the last unlocked id, then returns.
        if(Cheater.IsActive)//only for editing stage! not for real user
            if (Cheater.Instance.CheaterOptions.NextButtonChanged)
                if (GamePlayController.Instance.LastPlayedLevelID+1 <= GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() && GamePlayController.Instance.LastPlayedLevelID + 1 >= 0)
                {
                    GamePlayController.Instance.StartTheGame(GamePlayController.Instance.LastPlayedLevelID + 1);
                    return;
                }

        //default
        GamePlayController.Instance.StartTheGame(GamePlayController.Instance.DataManager.GetLastUnlockedLevelId());
    }

	//HELPER
	private void ArrangeButtonSettings(LevelButton levelButton,int prevStarCount, int currentStarCount)
	{
        levelButton.Init();
        levelButton.SetStars(currentStarCount);


        // Unlocking depends only on the previous level's stars, not on this level's own count.
        if (prevStarCount > 0)//previous level is done
        {
            levelButton.LockTheButton(false);
            lastOpenedLevelId = levelButton.ItemID;
        }
        else//lock the next buttons
        {
            levelButton.LockTheButton(true);
        }
    }
}
