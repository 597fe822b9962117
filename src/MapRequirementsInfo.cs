/*
 * Asset of per-map requirements and XP multipliers, reached through a lazily loaded static
 * Instance. Each getter scans modifiers for the first entry with the given mapID and returns one
 * of its fields. When none matches, it logs an error and returns 1.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[CreateAssetMenu(fileName = "MapExperienceModifier", order = 1)]
public class MapRequirementsInfo : ScriptableObject
{
    /// <summary>
    /// One map's entry. The inspector attributes keep mapID and XPMultiplier at least 1 and the
    /// required amounts at least 0 while editing.
    /// </summary>
    [Serializable]
    public struct Modifier
    {
        [MinValue(1)]
        [HorizontalGroup(0, 0, 0, 0)]
        public int mapID;

        [MinValue(0)]
        [VerticalGroup("Group1", order: 0)]
        public int RequiredXP;

        [MinValue(0)]
        [VerticalGroup("Group1", order: 0)]
        public int RequiredCoin;

        [MinValue(0)]
        [VerticalGroup("Group1", order: 0)]
        public int RequiredDiamond;

        [MinValue(1f)]
        [HorizontalGroup(0, 0, 0, 0)]
        public float XPMultiplier;
    }

    public Modifier[] modifiers;

    private static MapRequirementsInfo instance;

    /// <summary>
    /// Loads the asset from Resources on first use and caches it. If loading fails, it logs an
    /// error, returns null and tries again on the next access. The setter replaces the cached
    /// asset, and setting null makes the next get reload.
    /// </summary>
    public static MapRequirementsInfo Instance
    {
        get
        {
            if(instance == null)
            {
                MapRequirementsInfo scriptable = Resources.Load<MapRequirementsInfo>("Data/Common/MapRequirementsInfo");
                if(scriptable == null)
                {
                    Debug.LogError("Missing file Resources/Data/Common/MapRequirementsInfo");
                }
                else
                {
                    instance = scriptable;
                }
            }

            return instance;
        }
        set { 
            instance = value; 
        }
    }

    /// <summary>
    /// Linear scan, so with duplicate mapIDs the first entry wins. An unknown id logs an error and
    /// gives a multiplier of 1.
    /// </summary>
    public float GetModifierByMapID(int mapID)
    {
        foreach(Modifier m in modifiers)
        {
            if (m.mapID == mapID)
            {
                return m.XPMultiplier;
            }

        }
        Debug.LogError("MapID is NOT valid!");
        return 1f;
    }

    /// <summary>
    /// Same lookup as GetModifierByMapID; an unknown id yields 1 coin, not 0, and the diamond and
    /// XP getters below behave the same way.
    /// </summary>
    public int GetCoinByMapID(int mapID)
    {
        foreach (Modifier m in modifiers)
        {
            if (m.mapID == mapID)
            {
                return m.RequiredCoin;
            }

        }
        Debug.LogError("MapID is NOT valid!");
        return 1;
    }

    public int GetDiamondByMapID(int mapID)
    {
        foreach (Modifier m in modifiers)
        {
            if (m.mapID == mapID)
            {
                return m.RequiredDiamond;
            }

        }
        Debug.LogError("MapID is NOT valid!");
        return 1;
    }

    public int GetXpByMapID(int mapID)
    {
        foreach (Modifier m in modifiers)
        {
            if (m.mapID == mapID)
            {
                return m.RequiredXP;
            }

        }
        Debug.LogError("MapID is NOT valid!");
        return 1;
    }

}
