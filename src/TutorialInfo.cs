/*
 * Tutorial definitions stored as a Unity asset. Each element names a level, the food items it uses
 * and the customer order indexes at which steps finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TutorialInfo : ScriptableObject
{
    public List<TutorialElement> TutorialList;

    public TutorialInfo()
    {
        TutorialList = null;
    }

    /// <summary>
    /// Fills a new list with the same TutorialElement objects as the source, so the elements are
    /// shared rather than copied.
    /// </summary>
    public TutorialInfo(TutorialInfo cloneFrom)
    {
        TutorialList = new List<TutorialElement>();
        TutorialList.AddRange(cloneFrom.TutorialList);
    }
}

[System.Serializable]
public class TutorialElement
{
    public int LevelID;
    public List<FoodTypeData> TutorialItems;
    public List<int> CustomerOrderFinishIndexes;

    public TutorialElement()
    {
        LevelID = 0;
        TutorialItems = null;
        CustomerOrderFinishIndexes = null;
    }

    /// <summary>
    /// Copies both lists into new lists, and throws ArgumentNullException if either source list is
    /// null.
    /// </summary>
    public TutorialElement(TutorialElement cloneFrom)
    {
        LevelID = cloneFrom.LevelID;
        TutorialItems = new List<FoodTypeData>(cloneFrom.TutorialItems);
        CustomerOrderFinishIndexes = new List<int>(cloneFrom.CustomerOrderFinishIndexes);
    }
}
