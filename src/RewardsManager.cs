using System;

/// <summary>
/// The invite and sign-up rewards waiting in the cloud for the signed-in user.
/// </summary>
public class RewardsManager
{
    private static RewardsManager instance;

    public static RewardsManager Instance => instance ?? (instance = new RewardsManager());

    public void PullRewardsData()
    {
        throw new NotImplementedException("issue 12");
    }

    public void VisualizeRewardsData(InviteMenu inviteMenu)
    {
        throw new NotImplementedException("issue 12");
    }

    public void ClaimReward(RewardType rewardType, int coins, int diamonds, Action<bool> onComplete)
    {
        throw new NotImplementedException("issue 12");
    }
}
