using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene objects a test needs, as a scene file would hold them.
/// </summary>
public static class TestScene
{
    /// <summary>
    /// An empty engine with a new save folder and a clock at zero, as an app start.
    /// </summary>
    public static void Reset()
    {
        EngineHost.Reset();
        // A test process keeps statics past EngineHost.Reset; an app start begins without them.
        Static(typeof(GarnorexFirebaseAuthentication), "isInitialized").SetValue(null, false);
        Static(typeof(CommonDataManager), "instance").SetValue(null, null);
        Static(typeof(CommonVariables), "instance").SetValue(null, null);
        ((IDictionary)Static(typeof(RemoteConfigContainer), "configs").GetValue(null)).Clear();
        ((IDictionary)Static(typeof(GarnorexPurchaser), "productMoneyValues").GetValue(null)).Clear();
        Static(typeof(RemoteDiffResolver), "runBefore").SetValue(null, false);
        Static(typeof(RemoteDiffResolver), "previousDate").SetValue(null, default(System.DateTime));
    }

    private static FieldInfo Static(System.Type type, string name)
    {
        return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }

    public static GameObject Add(string name, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent, false);
        }
        return gameObject;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Add(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The top bar with the children TopMenuManager finds under each named button holder, on
    /// topBar or a new "TopMenu".
    /// </summary>
    public static TopMenuManager AddTopBar(GameObject topBar = null, params string[] holderNames)
    {
        topBar = topBar ?? Add("TopMenu");
        foreach (string holderName in holderNames.Length > 0 ? holderNames : new[] { "ButtonHolder" })
        {
            Transform holder = Add(holderName, topBar.transform).transform;
            Add<Text>("CoinText", Add<Button>("CoinContainerButton", holder).transform);
            Add<Text>("DiamondText", Add<Button>("DiamondContainerButton", holder).transform);
            Transform experience = Add("ExperienceContainer", holder).transform;
            Add<Text>("ExperienceText", experience);
            Add<Text>("ExperienceLevelText", experience);
            Add<Image>("ExperienceBarBlue", experience);
        }
        return topBar.AddComponent<TopMenuManager>();
    }

    /// <summary>
    /// Finds or makes each object along the path.
    /// </summary>
    public static GameObject At(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            parent = parent.Find(name) ?? Add(name, parent).transform;
        }
        return parent.gameObject;
    }
}
