/*
 * Runs a double-coin reward button. On enable, a timed bar drains from 1 to 0, and pressing the
 * button tries to show a rewarded ad. A finished ad grants the reward. If the ad is not ready but
 * an internet time check still returns a value, the reward is granted anyway; with no internet the
 * no-internet popup is shown instead. The reward adds the level's earnings to the saved coins
 * again, then queues an animation on restartMenu that counts the earnings text up to double and
 * stamps the x2 label. consumeRoutine links ConsumeBar and ClaimReward, so a press can stop the
 * drain.
 */
using Garnorex.Analytics;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class DoubleCoinButton : MonoBehaviour
{
    /// <summary>
    /// All values are in seconds and feed the lerp coroutines below; coinAddDelaySeconds is passed
    /// as the last argument of the count-up lerp.
    /// </summary>
    [Header("Config")]
    public float consumeDurationSeconds;
    public float coinAddDurationSeconds;
    public float coinAddDelaySeconds;
    public float stampDurationSeconds;

    [Header("Dependencies")]
    public Image barFillImage;
    public GameObject times2Text;
    public Text totalEarnText;
    public RestartMenu restartMenu;
    public PopUpMenu noInternetPopup;

    /// <summary>
    /// Set by ConsumeBar in OnEnable and passed to StopCoroutine by ClaimReward, so the drain must
    /// have been started before a claim.
    /// </summary>
    private Coroutine consumeRoutine;

    private void OnEnable()
    {
        // Reset runs first so a reused button starts interactable and fully opaque before the
        // drain restarts. Unity also calls a method named Reset in the editor when the component
        // is reset.
        Reset();
        ConsumeBar();
    }

    private void Reset()
    {
        times2Text.SetActive(false);
        GetComponent<Button>().interactable = true;
        OpacitySetter.SetAlphaInChildren(gameObject, 1.0f);
    }

    private void OnDisable()
    {
        // The x2 stamp from an earlier claim is hidden here and again in Reset, so it never shows
        // when the button reappears.
        times2Text.SetActive(false);
    }

    private void ConsumeBar()
    {
        // Lerps the fill from 1.0 to 0.0 over consumeDurationSeconds. The second callback disables
        // the button and dims it to 0.7 alpha, the same look ClaimReward sets by hand on a press.
        consumeRoutine = StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(
            consumeDurationSeconds,
            1.0f,
            0.0f,
            fillRatio =>
            {
                barFillImage.fillAmount = fillRatio;
            },
            () =>
            {
                GetComponent<Button>().interactable = false;
                OpacitySetter.SetAlphaInChildren(gameObject, 0.7f);
            }
        ));
    }

    public void ClaimReward()
    {
        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Double-Coin has clicked", this);

        // The button is locked and the bar emptied before the ad call; a non-interactable Button
        // fires no click, so a second claim cannot start while the ad is pending.
        GetComponent<Button>().interactable = false;
        barFillImage.fillAmount = 0f;
        StopCoroutine(consumeRoutine);

        OpacitySetter.SetAlphaInChildren(gameObject, 0.7f);

        // Three outcomes are possible. A ready DoubleCoin placement shows the ad and leaves the
        // reward to OnAdsResult. An unready ad with a non-null internet time still grants the
        // reward and logs IsNotReady. Otherwise NoInternet is logged and the popup is shown with
        // no reward.
        if (Monetization.IsReady(GarnorexUnityAds.FindAdSourceID(GarnorexUnityAds.ShowAdSourceType.DoubleCoin)))
        {
            GarnorexUnityAds.ShowRewardedAd(GarnorexUnityAds.ShowAdSourceType.DoubleCoin, OnAdsResult);
        }
        else if (InternetTimeValidator.GetTheTime() != null)
        {
            GiveCoinReward();
            LogVideoAdsFailure("IsNotReady");
        }
        else
        {
            LogVideoAdsFailure("NoInternet");
            FindObjectOfType<MenuSystem>().ShowPopUp(noInternetPopup);
        }
    }

    private void LogVideoAdsFailure(string reason)
    {
        AnalyticsBroadcaster.LogCustomError(AnalyticsBroadcaster.ErrorSeverity.Info,
            $"Video ad fails to load! Method Call From: {GarnorexUnityAds.ShowAdSourceType.DoubleCoin.ToString()} Reason: {reason}");
    }

    public void OnAdsResult(ShowResult result)
    {
        // Only Finished grants the reward; Skipped and Failed just log, and the button stays
        // disabled and dimmed.
        if (result == ShowResult.Finished)
        {
            GiveCoinReward();
        }
        else
        {
            Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Failed to take Double-Coin", this);
        }
    }

    private void GiveCoinReward()
    {
        // Adds TotalEarnings once more to the saved coins. With TotalEarnings 150, SaveManager
        // gets another 150 while the text below counts from 150 to 300.
        SaveManager.AddCoins(GamePlayController.Instance.TotalEarnings);
        AnalyticsBroadcaster.LogCustomEvent("Watch_Video", "Double_Coin");
        // The level label uses the next ID: mapID 3 with LastPlayedLevelID 4 gives Map03_Level05.
        AnalyticsBroadcaster.LogEarnVirtualCurrency("Double_Coin",
            $"Map{GamePlayController.Instance.mapID:D2}_Level{(GamePlayController.Instance.LastPlayedLevelID + 1):D2}", "Coin",
            GamePlayController.Instance.TotalEarnings);

        Debug.unityLogger.Log(LogType.Log, "GarnorexGames", "Double-Coin has taken", this);

        // The count-up is handed to restartMenu's action queue instead of being started here, with
        // coinAddDelaySeconds as its last argument. Its end callback refreshes the coin display,
        // shows x2 and starts a stamp lerp on this object that shrinks the label from 220 to 130
        // on both axes.
        restartMenu.AddAction(
            GarnorexLerpLikePro.LerpIEnumerator(
                coinAddDurationSeconds,
                    GamePlayController.Instance.TotalEarnings,
                    GamePlayController.Instance.TotalEarnings * 2, amount =>
                    {
                        // Each interpolated amount is rounded, so a 150-to-300 count shows only
                        // whole numbers.
                        totalEarnText.text = Mathf.RoundToInt(amount).ToString();
                    },
                    () =>
                    {
                        TopMenuManager.Instance.UpdateMoney(MoneyType.Coin);
                        times2Text.SetActive(true);

                        StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(
                                stampDurationSeconds,
                                220.0f,
                                130.0f,
                                size =>
                                {
                                    times2Text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
                                    times2Text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
                                }
                            )
                        );
                    },
                    coinAddDelaySeconds));
    }
}
