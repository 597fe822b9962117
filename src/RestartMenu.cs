/*
 * End-of-level results panel. While enabled it listens for the end-of-game event. When that event
 * fires, OnGameEnd credits the total earnings to the save, logs them, and shows a failed or
 * completed ribbon with stars. It then counts the three earnings figures up one after another
 * through a coroutine queue, while the served and lost customer counts tween at the same time. The
 * navigation buttons stay disabled from Reset until the last earnings counter finishes. OnDisable
 * hides the value texts, stops the counting sound and unsubscribes, and OnEnable shows and zeroes
 * them again.
 */
using I2.Loc;
using SimpleTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RestartMenu : MonoBehaviour
{
    private Text earningsText;
    private Text tipsText;
    private Text totalEarningsText;
    private Text servedCustomerText;
    private Text lostCustomerText;
    private StarManager starManager;
    private Image redRibbon;
    private Text levelCompletedText;
    private Color32 darkColor;
    public GameObject times2Icon;
    public Button doubleCoinButton;

    [Tooltip("These buttons are disabled unless the coin counters are completed")]
    public List<Button> navigationButtons;

    /// <summary>
    /// Handle of the looping coin-count sound coroutine, kept so OnDisable can stop it.
    /// </summary>
    private Coroutine lastRoutine;

    /// <summary>
    /// Pending counter animations. ConsumeAction runs them strictly one after another, and
    /// actionConsumer is non-null only while that consumer is running.
    /// </summary>
    private Queue<IEnumerator> actionQueue = new Queue<IEnumerator>();
    private Coroutine actionConsumer;

    private void Awake()
    {
        // These paths are tied to the prefab hierarchy; if a child is renamed, Find returns null
        // and the GetComponent call throws.
        earningsText = transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/EarnTipContainer/InfoBoxEarnings/ValueText").GetComponent<Text>();
        tipsText = transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/EarnTipContainer/InfoBoxTips/ValueText").GetComponent<Text>();
        totalEarningsText = transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/TotalContainer/InfoBoxTotal/ValueText").GetComponent<Text>();
        servedCustomerText = transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/InfoBoxCustomers/ServedCustomer/CustomerText").GetComponent<Text>();
        lostCustomerText = transform.Find("RestartWindow/VerticalContainer/HorizontalContainer/InfoBoxCustomers/LostCustomer/CustomerText").GetComponent<Text>();
        redRibbon = transform.Find("RestartWindow/VerticalContainer/RedRibbon").GetComponent<Image>();
        levelCompletedText = redRibbon.GetComponentInChildren<Text>();
        darkColor = new Color32(70, 70, 70, 255);

        starManager = GetComponentInChildren<StarManager>();
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so only an enabled panel reacts to the end of
        // a game.
        GamePlayController.OnEndOfGame += OnGameEnd;

        earningsText.gameObject.SetActive(true);
        tipsText.gameObject.SetActive(true);
        totalEarningsText.gameObject.SetActive(true);
        servedCustomerText.gameObject.SetActive(true);
        lostCustomerText.gameObject.SetActive(true);

        Reset();
    }

    private void Reset()
    {
        earningsText.text = "0";
        tipsText.text = "0";
        totalEarningsText.text = "0";
        servedCustomerText.text = "0";
        lostCustomerText.text = "0";
        levelCompletedText.text = string.Empty;
        redRibbon.color = Color.white;

        starManager.ResetStars();
        doubleCoinButton.gameObject.SetActive(false);
        times2Icon.gameObject.SetActive(false);

        navigationButtons.ForEach(x => x.interactable = false);

        // Clears queued counter animations so that the next game end starts from an empty queue
        // and AddAction starts a fresh consumer.
        actionConsumer = null;
        actionQueue.Clear();
    }

    private void OnGameEnd()
    {
        // Coins are added to the save first; the panel animations below only display the numbers.
        SaveManager.AddCoins(GamePlayController.Instance.TotalEarnings);

        // The level label is zero-padded and one-based, e.g. map 3 with last played index 4 gives
        // Map03_Level05.
        Garnorex.Analytics.AnalyticsBroadcaster.LogEarnVirtualCurrency(
            "End_Game",
            string.Format("Map{0:D2}_Level{1:D2}", GamePlayController.Instance.mapID, GamePlayController.Instance.LastPlayedLevelID + 1),
            MoneyType.Coin.ToString(),
            GamePlayController.Instance.TotalEarnings);

        LogGameEnd();

        int levelNumber = GamePlayController.Instance.LastPlayedLevelID + 1;

        // Zero stars means a failed level, so the ribbon darkens and the failed text is shown; any
        // other count plays applause, confetti and the star animation.
        if (GamePlayController.Instance.FinalStarCount == 0)
        {
            StartCoroutine(ChangeColor(redRibbon));
            levelCompletedText.text = string.Format(LocalizationManager.GetTranslation("LevelFailed"), levelNumber);
        }
        else
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_applause);

            if (ParticleManager.Instance != null)
            {
                ParticleManager.Instance.ConfettiParticle.Play();
            }
            
            levelCompletedText.text = string.Format(LocalizationManager.GetTranslation("LevelCompleted"), levelNumber);

            // The star animation takes a zero-based index, so 3 stars passes 2; its completion
            // callback does nothing.
            StartCoroutine(starManager.StarAnimationInGame(GamePlayController.Instance.FinalStarCount - 1, () =>
            {
            }));
        }

        // In-Game Earnings
        AddAction(GarnorexLerpLikePro.LerpIEnumerator(1, 0, (float)GamePlayController.Instance.InGameEarnings, (float amount) =>
        {
            // The float is converted to an int for display; Convert.ToInt32 rounds half to even,
            // so 2.5 shows as 2.
            earningsText.text = Convert.ToInt32(amount).ToString();
        }, 0.2f));

        // Tip Earnings
        AddAction(GarnorexLerpLikePro.LerpIEnumerator(1, 0, (float)GamePlayController.Instance.TipEarnings, (float amount) =>
        {
            tipsText.text = Convert.ToInt32(amount).ToString();
        }, 0.2f));

        // Total Earnings
        AddAction(GarnorexLerpLikePro.LerpIEnumerator(1, 0, (float)GamePlayController.Instance.TotalEarnings, (float amount) =>
        {
            totalEarningsText.text = Convert.ToInt32(amount).ToString();
        }, () =>
        {
            // This is the completion step of the last queued counter, so it runs after all three
            // counters finish; only a three-star result offers the double coin button.
            if (GamePlayController.Instance.FinalStarCount == 3)
            {
                doubleCoinButton.gameObject.SetActive(true);
            }

            TopMenuManager.Instance.UpdateMoney(MoneyType.Coin);

            // Navigation unlocks only here, since Reset disabled it when the panel opened.
            navigationButtons.ForEach(x => x.interactable = true);
        }, 0.2f));

        // Para artmasý için ses çalýyoruz
        lastRoutine = StartCoroutine(TopMenuManager.Instance.PlaySoundInLoop(SoundManagerWwise.coin_calculation, 3f));

        // The customer counts tween alongside the queued earnings counters rather than through the
        // queue.
        SimpleTweener.AddTween<int>(
            () => 0,
            (int x) => { servedCustomerText.text = x.ToString(); },
            GamePlayController.Instance.CustomersServed, 1.0f)
            .OnCompleted(() =>
            {
            });

        // Lost customers are derived as total minus served, e.g. 20 total and 17 served shows 3.
        SimpleTweener.AddTween<int>(
            () => 0,
            (int x) => { lostCustomerText.text = x.ToString(); },
            GamePlayController.Instance.TotalCustomers - GamePlayController.Instance.CustomersServed, 1.0f)
            .OnCompleted(() =>
            {
            });
    }

    private void LogGameEnd()
    {
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "In-Game Earnings: " + GamePlayController.Instance.InGameEarnings, this);
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Tip Earnings: " + GamePlayController.Instance.TipEarnings, this);
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Total Earnings: " + GamePlayController.Instance.TotalEarnings, this);
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Served Customer: " + GamePlayController.Instance.CustomersServed, this);
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Lost Customer: " + (GamePlayController.Instance.TotalCustomers - GamePlayController.Instance.CustomersServed), this);
    }

    /// <summary>
    /// Each frame lerps from the current color rather than the starting one toward the dark gray,
    /// with a growing fraction. The color therefore approaches the target quickly, and the loop
    /// stops after about two seconds of frame time without snapping to the exact value.
    /// </summary>
    private IEnumerator ChangeColor(Image myImage)
    {
        float elapsedTime = 0;
        float actionTime = 2;
        while (elapsedTime < actionTime)
        {
            myImage.color = Color32.Lerp(myImage.color, darkColor, elapsedTime / actionTime);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnDisable()
    {
        earningsText.gameObject.SetActive(false);
        tipsText.gameObject.SetActive(false);
        totalEarningsText.gameObject.SetActive(false);
        servedCustomerText.gameObject.SetActive(false);
        lostCustomerText.gameObject.SetActive(false);
        // Only the total text is zeroed here; Reset, called from OnEnable, zeroes the rest.
        totalEarningsText.text = "0";
        TopMenuManager.Instance.StopSound(SoundManagerWwise.coin_calculation);

        // lastRoutine stays null until a game has ended, so the guard covers a panel that is
        // disabled before any result.
        if (lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
        }

        GamePlayController.OnEndOfGame -= OnGameEnd;
    }

    /// <summary>
    /// Kuyruða yeni bir iþlem ekler
    /// </summary>
    /// <param name="action"></param>
    public void AddAction(IEnumerator action)
    {
        // If a consumer is already running, it picks up the new item on its next loop check, so
        // items added during playback keep their order.
        actionQueue.Enqueue(action);

        if (actionConsumer == null)
        {
            actionConsumer = StartCoroutine(ConsumeAction());
        }
    }

    /// <summary>
    /// Ýþlemleri kuyruktan sýrasýyla alýp iþler. 
    /// Ýþlemleri burada yapýyoruz, kuyruk boþaldýðýnda iþlemi sonlandýrýyoruz. 
    /// Böylece kuyruða yeni bir iþlem girdiðinde(eðer kuyruk boþsa, iþlemler bitmiþ demektir) tekrar
    /// iþlem baþlatýyoruz.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ConsumeAction()
    {
        // The queue is re-checked after each action, so items added while one is playing also run.
        // Once the queue empties the handle is cleared, and the next AddAction starts a new
        // consumer.
        while (actionQueue.Count > 0)
        {
            yield return StartCoroutine(actionQueue.Dequeue());
        }

        actionConsumer = null;
    }
}
