/*
 * Tests invite rewards, referral links and sharing, using the services and menus from
 * CloudTestScene. Rewards sit in the cloud under rewards/<user id> as named entries of two
 * numbers, the second shown as the diamond amount; the invite menu makes a row for each from a
 * RewardRow prefab registered with EngineHost, showing Invite_Bonus at [0,5] and hiding
 * SignUp_Bonus at [0,0]. OpenInviteMenu wires the prefab and the menu while the menu object is
 * inactive, then activates it inside Run and steps so the first cloud read has answered.
 */
using System;
using System.Threading.Tasks;
using Firebase.DynamicLinks;
using Garnorex.FirebaseSystems.DynamicLinks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InviteTests
{
    /// <summary>
    /// With the cloud taking the claim, 3 + 5 = 8 diamonds and the entry becomes [0,0]; with the
    /// entry removed first, nothing is paid and the button stays usable.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnInviteBonusInTheCloudShowsItsRowAndPaysOnlyWhenTheCloudTakesTheClaim(bool cloudTakesClaim)
    {
        TestScene.Reset();
        SaveManager.AddDiamonds(3);
        CloudTestScene.AddServices();
        string rewards = "rewards/" + CloudTestScene.SignIn();
        CloudTestScene.SetCloud(rewards, "{\"Invite_Bonus\":[0,5],\"SignUp_Bonus\":[0,0]}");
        TestScene.AddTopBar();
        InviteMenu menu = OpenInviteMenu();

        RewardRow[] rows = menu.rewardContainer.GetComponentsInChildren<RewardRow>(true);
        RewardRow inviteRow = rows[0];
        Assert.True(inviteRow.gameObject.activeSelf);
        Assert.False(rows[1].gameObject.activeSelf);
        Assert.Equal("5", inviteRow.diamondArea.GetComponentInChildren<Text>().text);

        if (!cloudTakesClaim)
        {
            CloudTestScene.SetCloud(rewards, "{\"SignUp_Bonus\":[0,0]}");
        }
        // Tapped twice before the cloud answers; the engine presses only an interactable button.
        Button claim = inviteRow.rewardButton;
        EngineHost.Run(() =>
        {
            for (int tap = 0; tap < 2; tap++)
            {
                if (claim.interactable)
                {
                    claim.onClick.Invoke();
                }
            }
        });
        // Three frames let the cloud answer the claim; the double tap must still pay only once.
        EngineHost.Step(3);

        Assert.Equal(cloudTakesClaim ? 8 : 3, SaveManager.GetDiamondCount());
        // When the cloud refuses, the removed Invite_Bonus reads back as null.
        Assert.Equal(cloudTakesClaim ? "[0,0]" : null, CloudTestScene.GetCloud(rewards + "/Invite_Bonus"));
        Assert.Equal(!cloudTakesClaim, inviteRow.rewardButton.interactable);
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void ComingBackToTheAppPullsTheRewardsAgainOnlyAfterBeingAway()
    {
        TestScene.Reset();
        CloudTestScene.AddServices();
        string rewards = "rewards/" + CloudTestScene.SignIn();
        InviteMenu menu = OpenInviteMenu();
        TestScene.Add<RemoteDiffResolver>("RemoteDiffResolver");
        EngineHost.Step();
        RewardRow inviteRow = menu.rewardContainer.GetComponentsInChildren<RewardRow>(true)[0];
        Assert.False(inviteRow.gameObject.activeSelf);

        // Nothing has been paused since the app started, which counts as long away.
        CloudTestScene.SetCloud(rewards, "{\"Invite_Bonus\":[0,5]}");
        EngineHost.Run(() => EngineHost.SetApplicationFocus(true));
        EngineHost.Step(3);
        Assert.True(inviteRow.gameObject.activeSelf);

        CloudTestScene.SetCloud(rewards, "{\"Invite_Bonus\":[0,9]}");
        // A pause followed at once by focus is too short an absence, so the 9 now in the cloud is
        // not read and the row keeps 5.
        EngineHost.Run(() => EngineHost.SetApplicationPause(true));
        EngineHost.Run(() => EngineHost.SetApplicationFocus(true));
        EngineHost.Step(3);
        Assert.Equal("5", inviteRow.diamondArea.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void AReceivedLinkSavesItsReferrer()
    {
        TestScene.Reset();
        TestScene.Add<GarnorexFirebaseDynamicLinks>("DynamicLinks");
        EngineHost.Step(2);

        // The invitedby value of the delivered link is saved as the referrer, and an
        // Install_Source event naming Referral is logged.
        EngineHost.Run(() => DynamicLinks.DeliverReceivedLink(new Uri("https://app.example/?invitedby=FRIEND42")));

        Assert.Equal("FRIEND42", SaveManager.GetProgressInfo().ReferrerID);
        Assert.Contains(EngineHost.LogLines, line => line.Contains("Install_Source") && line.Contains("Referral"));
    }

    [Fact]
    public async Task TheInviteSharesALinkHoldingTheUserId()
    {
        TestScene.Reset();
        CloudTestScene.AddServices();
        string userId = CloudTestScene.SignIn();
        GarnorexFirebaseDynamicLinks links = TestScene.Add<GarnorexFirebaseDynamicLinks>("DynamicLinks");
        InviteMenu menu = OpenInviteMenu();

        // InviteFriends shares the translated invite text, a space and the short link, built from
        // the signed-in user's ID.
        EngineHost.Run(menu.InviteFriends);
        EngineHost.Step(2);

        Assert.Contains("invitedby=" + userId, Uri.UnescapeDataString(links.CreateAndDisplayLongLink().AbsoluteUri));
        string shortLink = (await links.CreateAndDisplayShortLinkAsync()).Url.ToString();
        Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("Invite_MessageText") + " " + shortLink, NativeShare.LastShared);
    }

    /// <summary>
    /// The menu with its row prefab, opened, after the cloud answered.
    /// </summary>
    private static InviteMenu OpenInviteMenu()
    {
        // Wiring gives the row its coin and diamond areas, each then given an Amount text, and the
        // row is registered so the menu can load it as RewardRow.
        RewardRow row = CloudTestScene.Wire(TestScene.Add<RewardRow>("RewardRow"));
        TestScene.Add<Text>("Amount", row.coinArea.transform);
        TestScene.Add<Text>("Amount", row.diamondArea.transform);
        EngineHost.RegisterResource("RewardRow", row.gameObject);
        GameObject menuObject = TestScene.Add("InviteMenu");
        menuObject.SetActive(false);
        InviteMenu menu = menuObject.AddComponent<InviteMenu>();
        menu.rewardRow = row.gameObject;
        CloudTestScene.Wire(menu);
        TestScene.Add<Text>("Amount", menu.diamondArea.transform);
        // Activating inside Run starts the menu in the engine loop; two frames let its cloud read
        // answer.
        EngineHost.Run(() => menuObject.SetActive(true));
        EngineHost.Step(2);
        return menu;
    }
}
