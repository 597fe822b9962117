using System.Reflection;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects the account, cloud save and invite screens find, and the signed-in user they need.
/// </summary>
public static class CloudTestScene
{
    /// <summary>
    /// The Firebase authentication object kept across scenes, set up, and the Facebook account.
    /// </summary>
    public static void AddServices()
    {
        TestScene.Add<GarnorexFirebaseAuthentication>("FirebaseAuthentication");
        TestScene.Add<GarnorexFacebook>("Facebook");
        EngineHost.Step(2);
    }

    /// <summary>
    /// Signs in with Facebook and then Firebase with its token, as the settings screen does.
    /// </summary>
    public static string SignIn()
    {
        string userId = null;
        EngineHost.Run(() => UnityEngine.Object.FindObjectOfType<GarnorexFacebook>().Login(login =>
            GarnorexFirebaseAuthentication.GetInstance().SigninWithFacebook(login.AccessToken.TokenString, result => userId = result.User.UserId)));
        EngineHost.Step(2);
        return userId;
    }

    public static void SetCloud(string path, string json)
    {
        FirebaseDatabase.DefaultInstance.GetReference(path).SetRawJsonValueAsync(json);
    }

    public static string GetCloud(string path)
    {
        return FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result.GetRawJsonValue();
    }

    /// <summary>
    /// MenuCanvas with the main screen, the settings popup under its controller and the RemoteDiff
    /// screen, all active as the scene saves them.
    /// </summary>
    public static SettingsMenu AddSettings()
    {
        Transform canvas = TestScene.Add<MenuSystem>("MenuCanvas").transform;
        TestScene.Add<MenuScreen>("MainScreen", canvas);
        SettingsController controller = Wire(TestScene.Add<SettingsController>("SettingsPanel", canvas));
        SettingsMenu settings = Wire(TestScene.Add<SettingsMenu>("Settings", controller.transform));
        GameObject remoteDiff = TestScene.Add("RemoteDiff", canvas);
        remoteDiff.SetActive(false);
        remoteDiff.AddComponent<CanvasGroup>();
        Wire(remoteDiff.AddComponent<RemoteDiffMenu>());
        remoteDiff.SetActive(true);
        return settings;
    }

    public static RemoteDiffMenu GetRemoteDiff()
    {
        return (RemoteDiffMenu)UnityEngine.Object.FindObjectOfType<MenuSystem>().GetScreen("RemoteDiff");
    }

    /// <summary>
    /// Chooses a side on the RemoteDiff screen and confirms, as the player does.
    /// </summary>
    public static void Choose(Button side)
    {
        EngineHost.Run(() =>
        {
            side.onClick.Invoke();
            GetRemoteDiff().ConfirmButton.onClick.Invoke();
        });
        EngineHost.Step(4);
    }

    /// <summary>
    /// Gives each unset public object field a child of the field's name holding what it needs, as
    /// the inspector wiring does.
    /// </summary>
    public static T Wire<T>(T owner) where T : Component
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(owner) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(owner, TestScene.Add(field.Name, owner.transform));
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                Component child = TestScene.Add(field.Name, owner.transform).AddComponent(field.FieldType);
                field.SetValue(owner, field.FieldType.Namespace == null ? Wire(child) : child);
            }
        }
        return owner;
    }
}
