using UnityEngine;

/// <summary>
/// Developer cheats: on only while a scene holds an enabled Cheater.
/// </summary>
public class Cheater : MonoBehaviour
{
    private static Cheater instance;

    [SerializeField]
    private CheaterOptions cheaterOptions = new CheaterOptions();

    public static Cheater Instance => instance;
    public static bool IsActive => instance && instance.enabled;
    public CheaterOptions CheaterOptions => cheaterOptions;

    private void Awake()
    {
        instance = this;
    }
}
