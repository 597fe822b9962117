using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a LocationHolder: a food dropped there is replaced by the food it is linked to.
/// </summary>
public class PrefabChangerForLocationHolder : MonoBehaviour
{
    [Serializable]
    public class PrefabLink
    {
        public FoodTypeData from;
        public FoodTypeData to;
    }

    public List<PrefabLink> prefabLinks = new List<PrefabLink>();

    private readonly Dictionary<FoodTypeData, FoodTypeData> prefabLinkDictionary = new Dictionary<FoodTypeData, FoodTypeData>();
    public Dictionary<FoodTypeData, FoodTypeData> PrefabLinkDictionary => prefabLinkDictionary;

    private void Awake()
    {
        foreach (PrefabLink link in prefabLinks)
        {
            prefabLinkDictionary[link.from] = link.to;
        }
    }
}
