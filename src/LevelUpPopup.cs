using UnityEngine;
using UnityEngine.UI;
using SimpleTween;


/// <summary>
/// Popup that counts up the level-up coin and diamond rewards.
/// </summary>
public class LevelUpPopup : PopUpMenu
{
	private MenuManager menuManager;
	private PriceInfoText[] currencyTextArray;
	private bool firstTime=true;

	protected override void Awake ()
	{
        base.Awake();

		menuManager=GetComponentInParent<MenuManager>();
	
	    currencyTextArray=GetComponentsInChildren<PriceInfoText>();
    }

	/// <summary>
	/// Coins count up from 0 over one second, then diamonds over the next second; the top bar shows
	/// the final totals only after both finish.
	/// </summary>
	void GiveReward(int coinAmount, int diamondAmount)//no energy!
	{
		currencyTextArray[0].GetComponent<Text>().text=string.Empty;
		currencyTextArray[1].GetComponent<Text>().text=string.Empty;

		StartCoroutine(TopMenuManager.Instance.PlaySoundInLoop(SoundManagerWwise.coin_calculation));//coin_calculation

		SimpleTweener.AddTween<int>(()=>0, x=>{currencyTextArray[0].GetComponent<Text>().text = x.ToString();}, coinAmount, 1f).OnCompleted(()=>
		{
			StartCoroutine(TopMenuManager.Instance.PlaySoundInLoop(SoundManagerWwise.diamond_earn));

			SimpleTweener.AddTween<int>(()=>0, x=>{currencyTextArray[1].GetComponent<Text>().text = x.ToString();}, diamondAmount, 1f).OnCompleted
			(delegate()
			{
				TopMenuManager.Instance.SetMoneyText();
			});
		});


	}

	private void LevelUp()
	{
		if(GamePlayController.Instance!=null)
		{
			// The top bar first shows the totals minus the reward, so the count-up appears to add
			// the reward. Assumes the reward is already in the saved totals.
			TopMenuManager.Instance.SetManualCoinDiamondAmount(SaveManager.GetCoinCount() - GamePlayController.Instance.LevelUpCoin, SaveManager.GetDiamondCount() - GamePlayController.Instance.LevelUpDiamond);

			GiveReward(GamePlayController.Instance.LevelUpCoin, GamePlayController.Instance.LevelUpDiamond);
		}
	}

	void OnEnable()
	{
		// The first activation at scene load shows no rewards; OnDisable clears this flag
		// afterwards.
		if(firstTime==false)//first load of the game does not count
		{
			if (menuManager != null)//only actice when MenuScreen is loaded but not active anymore!
				menuManager.ShowTopMenu(true, false, false);
			else
				Debug.Log("MenuManager is null");

            LevelUp();
        }
	}

	void OnDisable()
	{
		if(firstTime==false)//first load of the game does not count
		{
			if (menuManager != null)//only actice when MenuScreen is loaded but not active anymore!
				menuManager.ShowTopMenu(false, false, false);
			else
				Debug.Log("MenuManager is null");
		}

		firstTime=false;
	}
}
