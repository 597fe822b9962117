/*
 * ScriptableObject wrapping a list of ints. Clone gives it a new list with the source's values, so
 * later edits to either list stay separate.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class ExperienceInfo : ScriptableObject
{
    public List<int> LevelExperienceInfo;

    public void Clone(ExperienceInfo cloneFrom)
    {
        LevelExperienceInfo = new List<int>(cloneFrom.LevelExperienceInfo);
    }
}
