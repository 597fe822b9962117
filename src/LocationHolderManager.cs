/*
 * Tracks the slots (LocationHolders) under this object that receive dragged food items. A slot
 * counts as filled while an active DragAndDropItem sits anywhere under it. The manager finds slots
 * for a food type, checks and clears occupancy, and keeps a remaining-items counter.
 * ResetTheValues sets that counter to the slot count, callers lower it one by one, and the placed
 * count is derived from it.
 */
using UnityEngine;

public class LocationHolderManager : MonoBehaviour
{
    private LocationHolder[] locationsForItems;
    /// <summary>
    /// Starts at 0 until ResetTheValues runs.
    /// </summary>
    private int RemainingLocationItemCount;

    public LocationHolderManager()
    {
    }

    public LocationHolder[] GetLocationHolders()
    {
        return locationsForItems;
    }

    private void Awake()
    {
        locationsForItems = GetComponentsInChildren<LocationHolder>();
    }

    public void ResetTheValues()
    {
        // Guards against a call before Awake has collected the slots.
        if (locationsForItems != null)
        {
            SetLocationHoldersPrepareCondition(false);
            RemainingLocationItemCount = locationsForItems.Length;
        }
    }

    public void SetLocationHoldersPrepareCondition(bool condition)
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            // Only LocationHolderDiffPrepared slots have a prepare condition; other slots are
            // skipped.
            if (locationHolder is LocationHolderDiffPrepared)
            {
                ((LocationHolderDiffPrepared)locationHolder).prepareCondition = condition;
            }
        }
    }

    public bool CanItemBeAccepted(DragAndDropItem item, bool isOnCustomer)
    {
        if (GetLocationHolderForFoodType(item.CurrentTypeID, isOnCustomer) != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first empty slot, in hierarchy order, that accepts the type; null when none
    /// does. For items on a customer the check uses GetAllAcceptedTypeDatas instead of
    /// GetAcceptedTypeDatas.
    /// </summary>
    public LocationHolder GetLocationHolderForFoodType(FoodTypeData foodType, bool isOnCustomer)
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            var acceptedTypes = !isOnCustomer ? locationHolder.GetAcceptedTypeDatas() : locationHolder.GetAllAcceptedTypeDatas();
            foreach (FoodTypeData acceptedType in acceptedTypes)
            {
                if (acceptedType.Equals(foodType) && locationHolder.GetComponentsInChildren<DragAndDropItem>().Length < 1)
                {
                    return locationHolder;
                }
            }
        }
        return null;
    }

    public void RemoveTheItems()
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            if (locationHolder.GetComponentsInChildren<DragAndDropItem>().Length > 0)
            {
                // Only the first item under each slot is removed.
                locationHolder.GetComponentInChildren<DragAndDropItem>().RemoveTheItem();
            }
        }
    }

    /// <summary>
    /// Ignores occupancy and checks only the all-accepted lists; it returns -1 when no slot lists
    /// the type.
    /// </summary>
    public int GetOnPlateSpriteIndex(FoodTypeData foodType)
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            foreach (FoodTypeData allAcceptedTypeData in locationHolder.GetAllAcceptedTypeDatas())
            {
                if (allAcceptedTypeData == foodType)
                {
                    return locationHolder.spriteIndex;
                }
            }
        }
        return -1;
    }

    public bool IsAllLocationsFilled()
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            if (locationHolder.GetComponentsInChildren<DragAndDropItem>().Length < 1)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsFirstLocationFilled()
    {
        // Throws when there are no slots, or when called before Awake.
        if (locationsForItems[0].GetComponentInChildren<DragAndDropItem>() != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the slot at the given index itself, so callers pass the index of the earlier slot; an
    /// out-of-range index throws.
    /// </summary>
    public bool IsThePreviousLocationFilled(int locationIndex)
    {
        if (locationsForItems[locationIndex].GetComponentInChildren<DragAndDropItem>() != null)
        {
            return true;
        }
        return false;
    }

    public int GetRemainingItemCount()
    {
        return RemainingLocationItemCount;
    }

    public void DecreaseRemainingLocationItemCount()
    {
        // Has no lower bound. With 4 slots, a reset and two decrements, GetPlacedItemCount returns
        // 2; decrementing below zero makes it exceed the slot count.
        RemainingLocationItemCount--;
    }

    public int GetPlacedItemCount()
    {
        if (locationsForItems == null)
        {
            return 0;
        }
        return locationsForItems.Length - RemainingLocationItemCount;
    }
}
