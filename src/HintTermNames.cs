/*
 * Asset holding the localization term names that HintManager picks from at random; the getter
 * returns the stored array itself, not a copy.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HintTermNames")]
public class HintTermNames : ScriptableObject
{
    [Header(" I2 Localization prefab must MATCH")]
    [Header("The Number of Hints here and")]
    [SerializeField]
    string[] hintTermNames;

    public string[] GetHintTermNames()
    {
        return hintTermNames;
    }
}
