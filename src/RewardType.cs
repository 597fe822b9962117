public enum RewardType
{
    Invitation,
    SignUp_Bonus,
    Invite_Bonus
}
