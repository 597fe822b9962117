/*
 * Loading popup that animates a fill bar over two seconds on each enable after the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : PopUpMenu
{
	private Image loadingBar;
	
	/// <summary>
	/// Stays false until the first OnEnable, which follows Awake, so the initial activation does
	/// not start the fill.
	/// </summary>
	private bool enabledBefore=false;

	protected override void Awake()
	{
        base.Awake();
		loadingBar=transform.Find("LoadingBarContainer/LoadingBar").GetComponent<Image>();
		enabledBefore=false;
	}

    void OnEnable()
    {
        if(enabledBefore==true)
		    StartCoroutine(FillTheBar(2f));
	
		enabledBefore=true;
    }
	
	
	//sets the fill bar asset while sceen is loading
	public IEnumerator FillTheBar(float overTime)
	{
		float startTime = Time.time;
		loadingBar.fillAmount = 0;
		
		while(Time.time < startTime + overTime)
		{
			// Each frame moves the fill toward 1 by the elapsed fraction of the remaining gap;
			// halfway through a 2 s run it closes half of that gap.
			loadingBar.fillAmount = Mathf.Lerp (loadingBar.fillAmount, 1, ((Time.time - startTime) / overTime));
			yield return null;
		}
	}
}
