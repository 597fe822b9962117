/*
 * One row of the invite reward list. SetRewardDetails stores the reward kind and wires the row
 * button to ClaimBonus. ClaimBonus looks up the coin and diamond amounts from the parent
 * InviteMenu and asks the rewards manager to claim them. On success each positive amount is added
 * to the saved money and logged, and the row is dimmed and disabled; on failure the button is
 * re-enabled for a retry. ChangeTextMessage shows either the coin or the diamond amount along with
 * the localized message.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

// InviteManager Rewardlarý
public class RewardRow : MonoBehaviour
{
    [SerializeField]
    public GameObject coinArea;

    [SerializeField]
    public GameObject diamondArea;

    [SerializeField]
    public Text rewardText;

    [SerializeField]
    public Button rewardButton;

    private InviteMenu inviteMenu;

    /*
     * Ödülü kimin talep edeceðini tutar
     */
    private RewardType rewardType;

    private void Awake()
    {
        // Found among the parents once here. ClaimBonus and ChangeTextMessage depend on it, and
        // ChangeTextMessage does nothing when it is null.
        inviteMenu = transform.GetComponentInParent<InviteMenu>();
    }

    /// <summary>
    /// Adds a listener each call, so calling twice claims twice per click. The button is locked
    /// while a claim is pending.
    /// </summary>
    public void SetRewardDetails(RewardType rewardType)
    {
        this.rewardType = rewardType;

        // The lambda captures the parameter, so each listener keeps the reward type it was added
        // with.
        rewardButton.onClick.AddListener(() =>
        {
            rewardButton.interactable = false;
            ClaimBonus(rewardType);
        });
    }

    public void ClaimBonus(RewardType rewardType)
    {
        // Bonus lists are read with index 0 as coins and index 1 as diamonds; any other reward
        // type leaves the list null and the claim is skipped.
        List<int> bonusList = null;
        // InviteBonus coin ve diamond olarak bize bir liste döndürmektedir.

        switch (rewardType)
        {
            case RewardType.Invite_Bonus:
                bonusList = inviteMenu.InviteBonus;
                break;

            case RewardType.SignUp_Bonus:
                bonusList = inviteMenu.SignUpBonus;
                break;

            default:
                Debug.Log("List is null");
                break;
        }

        // Lists with fewer than two entries are skipped, so nothing is claimed and the button
        // stays disabled from the click.
        if (bonusList != null && bonusList.Count > 1)
        {
            RewardsManager.Instance.ClaimReward(rewardType, bonusList[0], bonusList[1],
                (bool condition) =>
                {
                    // A false result means the claim failed, so the button is unlocked and the
                    // player can press it again.
                    if (condition)
                    {
                        // Zero amounts are neither added nor logged, so a list like [100, 0]
                        // credits only coins.
                        if (bonusList[0] > 0)
                        {
                            FindObjectOfType<TopMenuManager>().AddAndSaveMoney(MoneyType.Coin, bonusList[0]);

                            Garnorex.Analytics.AnalyticsBroadcaster.LogEarnVirtualCurrency(
                                rewardType.ToString(),
                                rewardType.ToString(),
                                MoneyType.Coin.ToString(),
                                bonusList[0]);
                        }
                        if (bonusList[1] > 0)
                        {
                            FindObjectOfType<TopMenuManager>().AddAndSaveMoney(MoneyType.Diamond, bonusList[1]);

                            Garnorex.Analytics.AnalyticsBroadcaster.LogEarnVirtualCurrency(
                                rewardType.ToString(),
                                rewardType.ToString(),
                                MoneyType.Diamond.ToString(),
                                bonusList[1]);
                        }
                        SetBonusAsClaimed();
                    }
                    else
                    {
                        rewardButton.interactable = true;
                        Debug.LogError("InviteMenu - Could not connect to firebase to claim rewards!");
                    }
                });
        }
    }
    private void SetBonusAsClaimed()
    {
        Button myButton = GetComponentInChildren<Button>();
        myButton.interactable = false;
        // Dims every image and text under the row, the row itself included, to white at half
        // alpha, which replaces any earlier tint.
        HalfOpacitySetter(gameObject, true);
    }

    /// <summary>
    /// Ödül kazanýldýðýnda mesajýný deðiþtir
    /// </summary>
    /// <param name="localizationKey"></param>
    public void ChangeTextMessage(string localizationKey, List<int> bonusList)
    {
        if (inviteMenu != null)
        {
            // Any result other than Coin shows the value at index 1 in the diamond area; Coin
            // shows the value at index 0 in the coin area.
            var myMoneyType = inviteMenu.GetMoneyType(bonusList);
            switch (myMoneyType)
            {
                case MoneyType.Coin:
                    coinArea.SetActive(true);
                    diamondArea.SetActive(false);
                    coinArea.GetComponentInChildren<Text>().text = bonusList[0].ToString();
                    break;
                default:
                    coinArea.SetActive(false);
                    diamondArea.SetActive(true);
                    diamondArea.GetComponentInChildren<Text>().text = bonusList[1].ToString();
                    break;
            }


            // When the text has a Localize component the term is set on that component; otherwise
            // the text is translated once with the current language.
            Localize localize = rewardText.GetComponent<Localize>();
            if (localize != null)
            {
                localize.SetTerm(localizationKey);
            }
            else
            {
                rewardText.text = LocalizationManager.GetTranslation(localizationKey);
            }
        }
    }

    /// <summary>
    /// Colors are set to plain white, so the full-opacity branch restores white rather than any
    /// earlier tint.
    /// </summary>
    private void HalfOpacitySetter(GameObject rowObject, bool setHalfOpacity)
    {
        if (setHalfOpacity)
        {
            foreach (Image image in rowObject.transform.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
            foreach (Text text in rowObject.transform.GetComponentsInChildren<Text>())
            {
                text.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
        }
        else
        {
            foreach (Image image in rowObject.transform.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            foreach (Text text in rowObject.transform.GetComponentsInChildren<Text>())
            {
                text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }
}
