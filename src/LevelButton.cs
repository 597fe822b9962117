/*
 * Level-select button that starts its level on click and shows a lock icon and a star count. Init
 * must run before LockTheButton, because it caches the lock icon and label that method uses.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelButton : ButtonType
{
	private StarManager starManager = null;
    private GameObject lockSign;
    private Text levelText;


    public void Init()
    {
		//get
		starManager=GetComponentInChildren<StarManager>();

		lockSign= transform.Find("LockIcon").gameObject;

        levelText = transform.GetComponentInChildren<Text>();
    }

    override protected void OnButtonClick()
    {
        base.OnButtonClick();
        // The game menu screen is shown before the level at ItemID starts.
        GamePlayController.Instance.MenuSystem.ShowScreen("GameMenu");
        GamePlayController.Instance.StartTheGame(ItemID);
    }

	public void SetStars(int starCount)
	{
		// Looks up the star display again if Init has not run yet.
		if(starManager==null)
			starManager=GetComponentInChildren<StarManager>();

		starManager.SetStars(starCount);
	}

    public void LockTheButton(bool condition)
    {
        lockSign.SetActive(condition);

        levelText.enabled=!condition;

        //button interactions
        if(button!=null)
            button.interactable = (!condition);
    }
}
