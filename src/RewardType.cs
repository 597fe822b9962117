/// <summary>
/// Each name, through ToString, is the key of its cloud record in RewardsManager.
/// </summary>
public enum RewardType
{
    SignUp_Bonus,
    Invite_Bonus
}
