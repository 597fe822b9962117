/*
 * Shows the player's coin, diamond and experience counters in the top bar and keeps them in step
 * with SaveManager. Awake picks the default or a remote-config A/B button holder, wires analytics
 * logging onto the coin and diamond buttons and caches every text and image reference from that
 * holder. Start and each later OnEnable refresh the bar from saved data. lastCoinCount and
 * lastDiamondCount hold the numbers on screen, so the coroutines count from the shown value to the
 * saved one and pick a spent or gained sound. Callers either save through AddAndSaveMoney or
 * DecreaseAndSaveMoney, or save elsewhere and then call UpdateMoney or SetMoneyText; while
 * inactive, the texts are set directly.
 */
using Garnorex.Analytics;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TopMenuManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until an instance has awoken, and a later instance
    /// replaces an earlier one.
    /// </summary>
    private static TopMenuManager instance;

    UnityEngine.UI.Text coinText;
    UnityEngine.UI.Text diamondText;
    /// <summary>
    /// The coin count currently on screen; the animations start from it and store the saved value
    /// when they finish.
    /// </summary>
    int lastCoinCount;
    int lastDiamondCount;
    bool isDiamondAvailable = false;
    bool isCoinAvailable = false;

    /// <summary>
    /// Experience needed to finish the current level, fetched from CommonDataManager and used as
    /// the divisor for the bar fill.
    /// </summary>
    private int goalExperience;
    Image experienceBar;
    Text experienceText;
    Text experienceLevelText;

    GeneralConfig generalConfig;
    public static TopMenuManager Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// OnEnable runs before Start on the first activation; this flag skips that first refresh
    /// because Start performs it.
    /// </summary>
    private bool notFirstStart = false;

    private void Awake()
    {
        instance = this;
        generalConfig = RemoteConfigContainer.GetConfig<GeneralConfig>("general");
        string holderName = "ButtonHolder";
        Transform tf = transform.Find(holderName);
        // With a variant id of 2, the default holder is hidden and "ButtonHolder_2" is shown. All
        // later lookups go through tf, so that holder must exist and contain the same child paths
        // as the default one.
        if (generalConfig != null && generalConfig.Enabled && generalConfig.ABTestVariantId >= 0)
        {
            tf.gameObject.SetActive(false);
            holderName += '_' + generalConfig.ABTestVariantId.ToString();
            tf = transform.Find(holderName);
            tf.gameObject.SetActive(true);
        }

        UnityEngine.UI.Button coinButton = tf.Find("CoinContainerButton").GetComponent<UnityEngine.UI.Button>();
        UnityEngine.UI.Button diamondButton = tf.Find("DiamondContainerButton").GetComponent<UnityEngine.UI.Button>();
        // These listeners only log an analytics event labelled with the currency; they change no
        // money.
        coinButton.onClick.AddListener(() => { Garnorex.Analytics.AnalyticsBroadcaster.LogCustomEvent("Button_Clicked", "IAP_Coin", 1); });
        diamondButton.onClick.AddListener(() => { Garnorex.Analytics.AnalyticsBroadcaster.LogCustomEvent("Button_Clicked", "IAP_Diamond", 1); });

        coinText = tf.Find("CoinContainerButton/CoinText").GetComponent<Text>();
        diamondText = tf.Find("DiamondContainerButton/DiamondText").GetComponent<Text>();
        experienceText = tf.Find("ExperienceContainer/ExperienceText").GetComponent<Text>();
        experienceLevelText = tf.Find("ExperienceContainer/ExperienceLevelText").GetComponent<Text>();
        experienceBar = tf.Find("ExperienceContainer/ExperienceBarBlue").GetComponent<Image>();
    }

    void OnEnable()
    {
        if (!notFirstStart)
        {
            notFirstStart = true;
        }
        else
        {
            SetTopMenuData();
        }
    }

    public void SetTopMenuData()
    {
        this.lastCoinCount = SaveManager.GetCoinCount();
        this.lastDiamondCount = SaveManager.GetDiamondCount();
        // N0 prints group separators and no decimals, so 12345 appears as "12,345" under an en-US
        // culture.
        this.coinText.text = string.Format("{0:N0}", this.lastCoinCount);
        this.diamondText.text = string.Format("{0:N0}", this.lastDiamondCount);
        this.experienceLevelText.text = SaveManager.GetExperienceLevel().ToString();
        this.goalExperience = CommonDataManager.Instance.GetExperienceValue(SaveManager.GetExperienceLevel());
        this.experienceText.text = SaveManager.GetExperiencePoints().ToString() + "/" + goalExperience.ToString();
        // Fill is points over goal: 150 points toward a 600 goal gives 0.25.
        this.experienceBar.fillAmount = (float)SaveManager.GetExperiencePoints() / (float)goalExperience;
    }
    /// <summary>
    /// Sets the shown values and the animation baselines without reading save data, so a later
    /// CoinAnim or DiamondAnim counts from these numbers to the saved ones.
    /// </summary>
    public void SetManualCoinDiamondAmount(int coinCount, int diamondCount)
    {
        this.lastCoinCount = coinCount;
        this.lastDiamondCount = diamondCount;
        this.coinText.text = string.Format("{0:N0}", this.lastCoinCount);
        this.diamondText.text = string.Format("{0:N0}", this.lastDiamondCount);
    }
    // Start is called before the first frame update
    void Start()
    {
        SetTopMenuData();
    }
    public void SetMoneyText()
    {


        // StartCoroutine cannot run on an inactive object, so the inactive path writes the saved
        // totals at once. It leaves the baselines untouched until the next SetTopMenuData, such as
        // the refresh on re-enable.
        if (isActiveAndEnabled)
        {
            StartCoroutine(MoneyAnimInOrder());
        }
        else
        {
            this.coinText.text = string.Format("{0:N0}", SaveManager.GetCoinCount());
            this.diamondText.text = string.Format("{0:N0}", SaveManager.GetDiamondCount());
        }
    }

    /// <summary>
    /// The coin count starts immediately and the diamond count 0.3 s later; both coroutines then
    /// run on their own.
    /// </summary>
    private IEnumerator MoneyAnimInOrder()
    {
        StartCoroutine(CoinAnim());
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(DiamondAnim());
    }
    private IEnumerator CoinAnim()
    {
        var newCoin = SaveManager.GetCoinCount();
        // The sound follows the direction of the change; an unchanged count plays no sound and
        // skips the count loop.
        if (lastCoinCount > newCoin)
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_coin_spent);
        }
        else if (lastCoinCount < newCoin)
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_coin_collected);
        }

        // Counting runs over 0.75 s of realtimeSinceStartup, which ignores Time.timeScale. From
        // 100 to 200, the text reads about 150 after 0.375 s, with the float from Mathf.Lerp
        // rounded by N0.
        var overTime = 0.75f;
        coinText.text = string.Format("{0:N0}", lastCoinCount);
        if (lastCoinCount != newCoin)
        {
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < startTime + overTime)
            {
                coinText.text = string.Format("{0:N0}", Mathf.Lerp(lastCoinCount, newCoin, (Time.realtimeSinceStartup - startTime) / overTime));
                yield return null;
            }
        }
        // After the loop, one more frame passes and then the exact saved value is written, so a
        // rounded in-between figure never stays on screen.
        yield return null;
        coinText.text = string.Format("{0:N0}", newCoin);
        lastCoinCount = newCoin;
    }

    private IEnumerator DiamondAnim()
    {
        var newDiamond = SaveManager.GetDiamondCount();
        if (lastDiamondCount > newDiamond)
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.diamond_spent);
        }
        else if (lastDiamondCount < newDiamond)
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.diamond_earn);
        }

        var overTime = 0.75f;
        diamondText.text = string.Format("{0:N0}", lastDiamondCount);
        if (lastDiamondCount != newDiamond)
        {
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < startTime + overTime)
            {
                diamondText.text = string.Format("{0:N0}", Mathf.Lerp(lastDiamondCount, newDiamond, (Time.realtimeSinceStartup - startTime) / overTime));
                yield return null;
            }
        }
        yield return null;
        diamondText.text = string.Format("{0:N0}", newDiamond);
        lastDiamondCount = newDiamond;
    }

    /// <summary>
    /// Saves first, then animates only the currency that changed.
    /// </summary>
    public void AddAndSaveMoney(MoneyType moneyType, int amount)
    {
        if (moneyType == MoneyType.Coin)
        {
            SaveManager.AddCoins(amount);
        }
        else
        {
            SaveManager.AddDiamonds(amount);
        }
        UpdateMoney(moneyType);
    }

    /// <summary>
    /// Use after the saved total has already changed; it animates from the shown baseline to that
    /// total.
    /// </summary>
    public void UpdateMoney(MoneyType moneyType)
    {
        if (isActiveAndEnabled)
        {
            if (moneyType == MoneyType.Coin)
            {
                StartCoroutine(CoinAnim());
            }
            else
            {
                StartCoroutine(DiamondAnim());
            }
        }
        else
        {
            this.coinText.text = string.Format("{0:N0}", SaveManager.GetCoinCount());
            this.diamondText.text = string.Format("{0:N0}", SaveManager.GetDiamondCount());
        }
    }

    public void DecreaseAndSaveMoney(MoneyType moneyType, int amount)
    {
        // A zero or negative amount deducts nothing. The count-down plays only while active, since
        // a coroutine cannot start on an inactive object; otherwise only the texts are refreshed.
        if (amount <= 0)
        {
            return;
        }
        else if (moneyType == MoneyType.Coin)
        {
            SaveManager.DecreaseCoins(amount);
        }
        else
        {
            SaveManager.DecreaseDiamonds(amount);
        }
        if (isActiveAndEnabled)
        {
            StartCoroutine(moneyType == MoneyType.Coin ? CoinAnim() : DiamondAnim());
        }
        else
        {
            this.coinText.text = string.Format("{0:N0}", SaveManager.GetCoinCount());
            this.diamondText.text = string.Format("{0:N0}", SaveManager.GetDiamondCount());
        }
    }

    public void ShowLeaderBoard()
    {
    }

    public void ShowAchievements()
    {
    }

    private static UnityAction acs = null;

    private static UnityAction act = null;

    public Text CoinText
    {

        get
        {

            return this.coinText;
        }
        set
        {

            this.coinText = value;
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. It plays the given event on this object for duration
    /// seconds, stops it, then plays the end-of-count sound.
    /// </summary>
    public IEnumerator PlaySoundInLoop(string sound, float duration = 1f)
    {

        SoundManagerWwise.Instance.PlayEvent(sound, this.gameObject);

        yield return new WaitForSeconds(duration);

        SoundManagerWwise.Instance.StopEvent(sound, 0, this.gameObject);
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.end_coin_calculation);
    }

    /// <summary>
    /// Stops the event on this object, for example to end PlaySoundInLoop's sound early.
    /// </summary>
    public void StopSound(string sound)
    {
        SoundManagerWwise.Instance.StopEvent(sound, 0, gameObject);
    }

}
