/*
 * Wraps the Facebook SDK for the game: it is initialised once in Awake, and login requests read
 * and then publish permissions. Graph API replies are parsed with JsonUtility into the
 * serializable classes at the end, and share and invite dialogs report back through callbacks. The
 * request methods answer only through their callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Values for the type parameter of the profile picture request.
	/// </summary>
	public const string TYPE_SMALL = "small";
	public const string TYPE_NORMAL = "normal";
   	public const string TYPE_ALBUM = "album";
    public const string TYPE_LARGE = "large";
    public const string TYPE_SQUARE = "square";
	
	private void Awake ()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(OnInit, OnHideUnity);
		}
	}
	private void OnInit ()
	{
		
	}

	
	/// <summary>
	/// Freezes game time while the SDK's UI hides Unity and restores normal speed when Unity is
	/// shown again.
	/// </summary>
	private void OnHideUnity (bool isUnityShown)
	{
		if (isUnityShown)
		{
			Time.timeScale = 1;
		}
		else
		{
			Time.timeScale = 0;
		}
	}
	
	public void Login (List<string> readPermissionList, List<string> publishPermissionList, Action<bool> callback)
	{
		// Publish permissions are asked for only after the read login succeeds; an error at either
		// step ends with false.
		FB.LogInWithReadPermissions(readPermissionList, readResult => 
		{
			if (readResult.Error != null)
			{
				callback(false);
			}
			else
			{
				FB.LogInWithPublishPermissions(publishPermissionList, publishResult => 
				{
					if (publishResult.Error != null)
					{
						callback(false);
					}
					else
					{
						FB.ActivateApp();
							
						// Reports whether a session exists, which can be false even when neither
						// step returned an error.
						callback(FB.IsLoggedIn);
					}
				});
			}
		});
	}

    public void LogOut()
    {
        FB.LogOut();
    }

    public void RetrieveScores(Action<List<FBScoreEntity>> callback)
    {
        FB.API(
            string.Format("/{0}/scores", FB.AppId),
            HttpMethod.GET,
            scoreResult =>
            {
                // The reply is expected as {"data": [...]} with score and user fields, the shape
                // of FBDataEntity and FBScoreEntity.
                FBDataEntity<FBScoreEntity> fbDataEntity = JsonUtility.FromJson<FBDataEntity<FBScoreEntity>>(scoreResult.RawResult);

                callback(fbDataEntity.data);
            }
        );
    }

    public void RetrieveUserEntity(Action<FBUserEntity> callback)
    {
        FB.API(
                string.Format("/me", FB.AppId),
                HttpMethod.GET,
                result =>
                {
                    FBUserEntity fbUserEntity = JsonUtility.FromJson<FBUserEntity>(result.RawResult);

                    callback(fbUserEntity);
                }
        );
    }

    public void RetrieveProfilePicture(string userID, string type, int height, int width, Action<Texture2D> callback)
    {
        FB.API(
                string.Format("{0}/picture?type={1}&height={2}&width={3}", userID, type, height, width),
                HttpMethod.GET,
                result =>
                {
                    callback(result.Texture);
                }
        );
    }

    public void ShareLink(string link, string linkName, Action<bool> callback)
    {
        Uri linkUri = new Uri(link);

        FB.FeedShare(
                string.Empty,
                linkUri,
                linkName,
                string.Empty,
                string.Empty,
                null,
                string.Empty,
                result =>
                {
                    // Succeeds only when there is no error and the user did not cancel the dialog.
                    callback(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
                }
            );
    }

    public void Invite(string message, string title, Action<bool> callback)
    {
        FB.AppRequest(
                message,
                null,
                null,
                null,
                null,
                null,
                title,
                result =>
                {
                    Debug.Log(result.RawResult);

                    // Success is judged solely by the reply carrying a request id.
                    callback(!string.IsNullOrEmpty(result.RequestID));
                }
            );
    }
}

[System.Serializable]
public class FBDataEntity<dataType>
{
   public List<dataType> data;
}

[System.Serializable]
public class FBScoreEntity
{
    public int score;
    public FBUserEntity user;
}

[System.Serializable]
public class FBUserEntity
{
    public string name;
    public string id;
}
