/*
 * Holds a list of prize definitions as a Unity asset. Each prize is a win or a loss carrying gold,
 * diamond counts and a chance value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PrizeList : ScriptableObject 
{
    public List<Prize> listOfPrizes;

    public void Clone(PrizeList cloneFrom)
    {
        // Creates a new list but keeps the same Prize objects, so editing a prize through the copy
        // also changes the source.
        listOfPrizes = new List<Prize>(cloneFrom.listOfPrizes);
    }
}

[System.Serializable]
public class Prize
{
    public enum Type
    {
        WIN = 0,
        LOSS = 1
    }
    public Type type = Type.LOSS;
    public int goldCount;
    public int diamondCount;
    public int percantageOfChance;
}
