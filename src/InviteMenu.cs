/*
 * Shows the friend-invite panel and shares an invite link. Awake builds two hidden reward rows
 * from one prefab. OnEnable hands this menu to RewardsManager and refreshes texts. SetSignUpBonus
 * and SetInviteBonus reveal a row only when the list holds a positive coin or diamond amount.
 * InviteFriends waits for a short dynamic link and, once it exists, fills NativeShare with a
 * localized title, subject and message plus the URL, then opens the share sheet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Threading.Tasks;

//FIREBASE

using Firebase;
using Firebase.Auth;
using Firebase.DynamicLinks;

using Garnorex;

using Garnorex.FirebaseSystems.DynamicLinks;


public class InviteMenu : MonoBehaviour
{

    /// <summary>
    /// Created once in Awake and reused for every share; CreateInvite overwrites its title, subject
    /// and text before each Share call.
    /// </summary>
    private NativeShare nativeShare;

    [Header("Friend Invite")]
    public Text headlineText;
    public GameObject coinArea;
    public GameObject diamondArea;
    public GameObject rewardRow;
    public GameObject rewardContainer;
    /// <summary>
    /// Each bonus list is read as index 0 for coins and index 1 for diamonds, as in GetMoneyType;
    /// null means the matching row gets no text update.
    /// </summary>
    private List<int> signUpBonus;
    private List<int> inviteBonus;

    private RewardRow signUpRewardRow;
    private RewardRow inviteFriendRewardRow;

    /// <summary>
    /// Fixed diamond amount shown in the header as "+5"; the coin area is always hidden.
    /// </summary>
    private int referRewardDiamond = 5;

    //get sets
    public List<int> InviteBonus { get { return inviteBonus; } }
    public List<int> SignUpBonus { get { return signUpBonus; } }


    void Awake()
    {
        //create new ones
        inviteFriendRewardRow = CreateNewRow(rewardRow, RewardType.Invite_Bonus);
        signUpRewardRow = CreateNewRow(rewardRow, RewardType.SignUp_Bonus);

        // Rows start hidden and become visible only when a Set...Bonus call supplies a qualifying
        // list.
        signUpRewardRow.gameObject.SetActive(false);
        inviteFriendRewardRow.gameObject.SetActive(false);
        nativeShare = new NativeShare();
    }

    void OnEnable()
    {
        RewardsManager.Instance.VisualizeRewardsData(this);

        // Runs after the rewards call, so the header and any bonus rows already set are refreshed
        // even if no setter fires.
        SetText();
    }

    public void InviteFriends()
    {

        Task<ShortDynamicLink> linkTask = GarnorexFirebaseDynamicLinks.Instance.CreateAndDisplayShortLinkAsync();

        // A null task means no link request was started, so nothing is shared.
        if (linkTask != null)
        {
            // The continuation runs once the task ends, with the finished task as its argument, so
            // the share happens only after the link exists; it runs on the main thread, as the
            // share and Unity calls need.
            linkTask.ContinueWith(finishedTask =>
            {
                // A faulted or cancelled task, or a null link, skips sharing and only logs.
                if (finishedTask.Status == TaskStatus.RanToCompletion && finishedTask.Result != null)
                {
                    ShareInvite(finishedTask.Result.Url.ToString());
                }
                else
                {
                    Debug.Log("InviteMenu - Short link is null!");
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        else
        {
            Debug.Log("InviteMenu - Short link task is null!");
        }
    }


    private void SetBonus(ref List<int> bonus, List<int> bonusPar)
    {
        // Clearing first means a rejected input also drops an earlier bonus; for example [0,0]
        // after [10,0] leaves the field null.
        bonus = null;

        // Needs at least two entries and a positive value in one of the first two. For example,
        // [0,3] is kept, while [0,0] or [5] leaves null. The kept list is copied, so later changes
        // to the caller's list do not reach this menu.
        if (bonusPar != null && bonusPar.Count > 1)
        {
            if (bonusPar[0] > 0 || bonusPar[1] > 0)
            {
                //copy
                bonus = new List<int>(bonusPar);
            }
        }
    }


    public void SetSignUpBonus(List<int> signUpBonusPar)
    {
        this.SetBonus(ref signUpBonus, signUpBonusPar);

        //only servers white list
        if (signUpBonus != null)
        {
            // Once shown, the row is not hidden here again, even if a later call clears the bonus.
            signUpRewardRow.gameObject.SetActive(true);
            SetText();
        }
    }

    public void SetInviteBonus(List<int> inviteBonusPar)
    {
        SetBonus(ref inviteBonus, inviteBonusPar);

        //only servers white list
        if (inviteBonus != null)
        {
            inviteFriendRewardRow.gameObject.SetActive(true);
            SetText();
        }
    }
    
    public void ShareInvite(string url)
    {
        // The event is logged before the share sheet opens, whether or not the user completes the
        // share.
        Garnorex.Analytics.AnalyticsBroadcaster.LogCustomEvent("Open_URL", "Invite_Share");

        // The message body is the localized invite text, a space, then the link URL.
        CreateInvite(I2.Loc.LocalizationManager.GetTranslation("Invite_MessageTitle"), I2.Loc.LocalizationManager.GetTranslation("Invite_MessageSubject"), I2.Loc.LocalizationManager.GetTranslation("Invite_MessageText") + " " + url);

        if (nativeShare != null)
            nativeShare.Share();
    }

    //share tools
    void CreateInvite(string title, string subject, string text)
    {
        nativeShare.SetTitle(title);
        nativeShare.SetSubject(subject);
        nativeShare.SetText(text);
    }


    private void SetHeaderMoneyDetails()
    {
        coinArea.SetActive(false);
        diamondArea.SetActive(true);
        // Needs a Text component somewhere under diamondArea to receive the label.
        diamondArea.GetComponentInChildren<Text>().text = "+" + referRewardDiamond.ToString();
    }

    private void SetText()
    {
        SetHeaderMoneyDetails();

        if (inviteBonus != null)
        {
            //set text
            inviteFriendRewardRow.ChangeTextMessage("Invite_FriendNumber", inviteBonus);
        }

        if (signUpBonus != null)
        {
            signUpRewardRow.ChangeTextMessage("Invite_SignUp", signUpBonus);
        }
    }

    private RewardRow CreateNewRow(GameObject row, RewardType rewardType)
    {
        // Each row is a new instance of the prefab placed under rewardContainer, so that container
        // must already be assigned when Awake runs.
        RewardRow rewardRow = Instantiate(row, rewardContainer.transform).GetComponent<RewardRow>();
        rewardRow.SetRewardDetails(rewardType);
        return rewardRow;
    }

    //UTILITIES
    public MoneyType GetMoneyType(List<int> bonusList)
    {
        // Coin is the default for null or short lists. A positive diamond value at index 1
        // overrides a positive coin value: [100,5] gives Diamond, [100,0] gives Coin.
        MoneyType moneyType = MoneyType.Coin;

        if (bonusList != null)
        {
            if (bonusList.Count > 1)
            {

                if (bonusList[0] > 0)
                    moneyType = MoneyType.Coin;

                if (bonusList[1] > 0)
                    moneyType = MoneyType.Diamond;

            }
        }


        return moneyType;
    }

}
