using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The player's Facebook account, found by the launch and settings screens.
/// </summary>
public class GarnorexFacebook : MonoBehaviour
{
    public void Login(Action<ILoginResult> onResult)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, result => onResult(result));
    }

    public bool HasLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void SignOut()
    {
        FB.LogOut();
    }
}
