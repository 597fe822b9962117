/*
 * Defines which food types a location accepts and which sprite variant it uses, from -1 to 5, with
 * -1 meaning the ready-to-serve sprite. Both getters return the same list here; they are virtual
 * so subclasses can answer differently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocationHolder : MonoBehaviour
{
    public List<FoodTypeData> acceptedTypeDatas;
    [Range(-1, 5), Tooltip("-1 means readyToServeSprite")] public int spriteIndex = -1;

    public virtual List<FoodTypeData> GetAcceptedTypeDatas()
    {
        return acceptedTypeDatas;
    }

    public virtual List<FoodTypeData> GetAllAcceptedTypeDatas()
    {
        return acceptedTypeDatas;
    }
}
