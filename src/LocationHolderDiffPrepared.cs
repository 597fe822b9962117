/*
 * Location that accepts one set of food types before preparation and another once prepareCondition
 * is set, which GetAcceptedTypeDatas switches on. GetAllAcceptedTypeDatas reports both sets
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocationHolderDiffPrepared : LocationHolder
{
    public List<FoodTypeData> afterPrepAcceptedTypeDatas;
    [HideInInspector] public bool prepareCondition;

    private List<FoodTypeData> allAcceptedTypeDatas;

    public override List<FoodTypeData> GetAcceptedTypeDatas()
    {
        if (!prepareCondition)
        {
            return acceptedTypeDatas;
        }

        return afterPrepAcceptedTypeDatas;
    }

    public override List<FoodTypeData> GetAllAcceptedTypeDatas()
    {
        // Built once and cached, so later edits to either list are not reflected, and a type in
        // both lists appears twice.
        if (allAcceptedTypeDatas == null)
        {
            allAcceptedTypeDatas = new List<FoodTypeData>(acceptedTypeDatas);
            allAcceptedTypeDatas.AddRange(afterPrepAcceptedTypeDatas);
        }

        return allAcceptedTypeDatas;
    }
}
