/*
 * Level list asset plus a plain class with the same list, which DataChecker serializes to JSON.
 * Clone makes a new list that shares the source's LevelInfo objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class LevelInfoList : ScriptableObject
{
    public List<LevelInfo> LevelList;

    public void Clone(LevelInfoList cloneFrom)
    {
        LevelList = new List<LevelInfo>();
        LevelList.AddRange(cloneFrom.LevelList);
    }
}

[Serializable]
public class LevelInfoListSerializable
{
    public List<LevelInfo> LevelList;
}
