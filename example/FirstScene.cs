using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's first scene as the engine would load it: the managers kept across scenes, the Firebase
/// authentication object and the logo canvas. The example and the tests build it the same way.
/// </summary>
public static class FirstScene
{
    public static KebabWorldLogo Build()
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GarnorexDontDestroyOnLoad>();
        managers.AddComponent<GarnorexFacebook>();
        new GameObject("FirebaseAuthentication").AddComponent<GarnorexFirebaseAuthentication>();

        // The children come first, since KebabWorldLogo looks them up in Awake.
        GameObject canvas = new GameObject("LogoCanvas");
        canvas.AddComponent<Canvas>();
        GameObject loadingText = AddChild("LoadingText", canvas);
        loadingText.AddComponent<Text>().text = "Loading...";
        loadingText.SetActive(false);
        GameObject termsPopUp = AddChild("TermsPopUp", canvas);
        Button approveButton = AddChild("ApproveButton", termsPopUp).AddComponent<Button>();
        termsPopUp.SetActive(false);
        AddChild("Fader", canvas).AddComponent<Image>().color = Color.clear;

        KebabWorldLogo logo = canvas.AddComponent<KebabWorldLogo>();
        approveButton.onClick.AddListener(logo.ApproveTerms);
        return logo;
    }

    private static GameObject AddChild(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
