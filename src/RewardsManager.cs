using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The invite and sign-up rewards waiting in the cloud for the signed-in user, kept under
/// rewards/&lt;user id&gt;/&lt;reward type&gt; as [coins, diamonds].
/// </summary>
public class RewardsManager
{
    private static RewardsManager instance;
    private InviteMenu inviteMenu;

    public static RewardsManager Instance => instance ?? (instance = new RewardsManager());

    /// <summary>
    /// Fills the invite menu last shown, if it is still there, with what the cloud holds now.
    /// </summary>
    public void PullRewardsData()
    {
        if (!SaveManager.HasStorageService())
        {
            Debug.Log("RewardsManager - No signed-in user to pull rewards for.");
            return;
        }
        SaveManager.GetStorageService().RetrieveRewardsData(rewardsData =>
        {
            if (rewardsData != null && inviteMenu)
            {
                inviteMenu.SetInviteBonus(GetBonus(rewardsData, RewardType.Invite_Bonus));
                inviteMenu.SetSignUpBonus(GetBonus(rewardsData, RewardType.SignUp_Bonus));
            }
        });
    }

    public void VisualizeRewardsData(InviteMenu inviteMenu)
    {
        this.inviteMenu = inviteMenu;
        PullRewardsData();
    }

    /// <summary>
    /// The amounts are taken off the cloud record first; onComplete tells whether that succeeded.
    /// </summary>
    public void ClaimReward(RewardType rewardType, int coins, int diamonds, Action<bool> onComplete)
    {
        SaveManager.GetStorageService().DecreaseOnRewardsData(rewardType.ToString(), coins, diamonds, onComplete);
    }

    private static List<int> GetBonus(Dictionary<string, List<int>> rewardsData, RewardType rewardType)
    {
        rewardsData.TryGetValue(rewardType.ToString(), out List<int> bonus);
        return bonus;
    }
}
