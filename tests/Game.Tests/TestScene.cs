using System.Collections;
using System.Reflection;
using UnityEngine;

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
}
