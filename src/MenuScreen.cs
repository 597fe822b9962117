using UnityEngine;

/// <summary>
/// A screen under "MenuCanvas", shown and hidden by MenuSystem.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    public virtual void OnShow()
    {
    }
}
