/*
 * Test hooks for UI buttons that call FacebookManager and log the outcome, showing the user's
 * square profile picture after a successful login.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FacebookTest : MonoBehaviour
{
	public Image profileImage;

	public FacebookManager facebookManager;

	public void Login ()
	{
		// Read and publish permission lists are passed separately because FacebookManager requests
		// them in two consecutive logins.
		List<string> readPermissions = new List<string>() { "public_profile", "user_friends", "email" };
		List<string> publishPermissions = new List<string>() { "publish_actions" };

		facebookManager.Login(readPermissions, publishPermissions, succeeded =>
		{
			if (succeeded)
			{
				ShowProfilePicture();

				Debug.Log("User has logged-in.");
			}
			else
			{
				Debug.Log("User failed to logged-in.");
			}
		});
	}

	public void WhoAmI ()
	{
		facebookManager.RetrieveUserEntity(userEntity =>
		{
			Debug.Log(string.Format("User: {0} - ID: {1}", userEntity.name, userEntity.id));
		});
	}

	public void ListScores ()
	{
		facebookManager.RetrieveScores(scoreList =>
		{
			Debug.Log("---- SCORES ----");

			// Each entry's user name and score come from the parsed Graph API scores reply.
			foreach (FBScoreEntity scoreEntity in scoreList)
			{
				Debug.Log(string.Format("Name: {0} - Score: {1}", scoreEntity.user.name, scoreEntity.score));
			}
		});
	}

	public void ShowProfilePicture ()
	{
		// The picture request needs the user id, so it runs only inside the callback of the user
		// lookup.
		facebookManager.RetrieveUserEntity(userEntity =>
		{
			facebookManager.RetrieveProfilePicture(userEntity.id, FacebookManager.TYPE_SQUARE, 128, 128, picture =>
			{
				// The sprite covers the whole texture, with a centred pivot and 100 pixels per
				// unit; a failed request gives no texture and leaves the image as it is.
				if (picture != null)
					profileImage.sprite = Sprite.Create(picture, new Rect(0f, 0f, picture.width, picture.height), new Vector2(0.5f, 0.5f), 100f);
			});
		});
	}

	public void ShareLink ()
	{
		// Logs only whether the share dialog reported success.
		facebookManager.ShareLink("https://play.google.com/store/apps/details?id=com.garnorexgames.motoracingclub", "Sample Link Name", success =>
		{
			Debug.Log("Share Link Success: " + success);
		});
	}

	public void Invite ()
	{
		facebookManager.Invite("Oyna bunu...", "Arkadaslarini davet et, odulu kazan!", succeed =>
		{
			Debug.Log("Invite Success: " + succeed);
		});
	}

	public void LogOut ()
	{
		facebookManager.LogOut();
	}
}
