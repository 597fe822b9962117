using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The support panel of the settings; shows the signed-in user's id.
/// </summary>
public class SupportManager : MonoBehaviour
{
    public Text UserIDText;
}
