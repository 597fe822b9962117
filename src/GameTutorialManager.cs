using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level's tutorial: while it is on, only the tutorial's items and slots stay clickable.
/// Each tutorial item is one step, passed when an item of that food is dropped or unlocked; at an
/// item that completes a customer's order (CustomerOrderFinishIndexes) the order is served to the
/// customer and its tip taken before the next step.
/// </summary>
public class GameTutorialManager : MonoBehaviour
{
    private enum Phase
    {
        Item,
        Serve,
        TakeTip
    }

    // No item is of this type, so ending with it leaves every item clickable.
    private static readonly FoodTypeData NoFood = FoodTypeData.Create(FoodType_Part1.Garbage, FoodType_Part2._0);

    public static Action<FoodTypeData, SlotType, bool> OnTutorialize;

    public List<GameObject> tutorializedObjects = new List<GameObject>();

    private bool isTutorialActive;
    public bool IsTutorialActive => isTutorialActive;

    private TutorialElement levelTutorial;
    private int stepIndex;
    private Phase phase;

    private void OnEnable()
    {
        GamePlayController.OnResetGameMechanics += OnReset;
    }

    private void OnDisable()
    {
        GamePlayController.OnResetGameMechanics -= OnReset;
    }

    // A level left in the middle of its tutorial must not carry it into the next level, which
    // calls Init only when it has a tutorial of its own.
    private void OnReset()
    {
        if (isTutorialActive)
        {
            EndTutorial();
        }
    }

    public void Init()
    {
        int levelID = GamePlayController.Instance.LastPlayedLevelID;
        levelTutorial = GamePlayController.Instance.DataManager.TutorialInfo.TutorialList.Find(tutorial => tutorial.LevelID == levelID);
        isTutorialActive = false;
        tutorializedObjects.Clear();
    }

    /// <summary>
    /// Null starts the tutorial Init found for the level; a level without one starts none.
    /// </summary>
    public void StartTutorial(TutorialElement tutorial)
    {
        levelTutorial = tutorial ?? levelTutorial;
        if (levelTutorial == null)
        {
            return;
        }
        isTutorialActive = true;
        stepIndex = 0;
        StartStep();
    }

    public void UpdateState(TutorialEvent tutorialEvent, GameObject itemObject = null, GameObject dropTarget = null)
    {
        if (!isTutorialActive)
        {
            return;
        }
        if (tutorialEvent == TutorialEvent.TipTaken)
        {
            if (phase == Phase.TakeTip)
            {
                NextStep();
            }
            return;
        }

        bool finishesOrder = levelTutorial.CustomerOrderFinishIndexes.Contains(stepIndex);
        bool servedToCustomer = tutorialEvent == TutorialEvent.ItemDropped && dropTarget != null && dropTarget.GetComponentInChildren<CustomerCell>() != null;
        if (servedToCustomer && (phase == Phase.Serve || (phase == Phase.Item && finishesOrder)))
        {
            phase = Phase.TakeTip;
        }
        else if (phase == Phase.Item && tutorialEvent != TutorialEvent.CellTapped && IsItemOfStep(itemObject))
        {
            if (finishesOrder)
            {
                // The k-th order finished in the tutorial is the level's k-th customer's.
                int customerIndex = levelTutorial.CustomerOrderFinishIndexes.IndexOf(stepIndex);
                phase = Phase.Serve;
                Tutorialize(GamePlayController.Instance.DataManager.LevelInfo.CustomerDatas[customerIndex].AcceptedItems[0].NewItemTypesEnum[0]);
            }
            else
            {
                NextStep();
            }
        }
    }

    private bool IsItemOfStep(GameObject itemObject)
    {
        DragAndDropItem item = itemObject != null ? itemObject.GetComponentInChildren<DragAndDropItem>() : null;
        return item != null && item.initialFoodTypeID == levelTutorial.TutorialItems[stepIndex];
    }

    private void NextStep()
    {
        stepIndex++;
        if (stepIndex < levelTutorial.TutorialItems.Count)
        {
            StartStep();
        }
        else
        {
            EndTutorial();
        }
    }

    private void StartStep()
    {
        phase = Phase.Item;
        Tutorialize(levelTutorial.TutorialItems[stepIndex]);
    }

    private void Tutorialize(FoodTypeData foodType)
    {
        tutorializedObjects.Clear();
        OnTutorialize?.Invoke(foodType, GetSlotOfStep(foodType), true);
    }

    /// <summary>
    /// The data names no slot, so the tap board is the step's slot when the food is cut on it
    /// (has a TapBehaviour) or comes off it (the previous step's food cuts into it).
    /// </summary>
    private SlotType GetSlotOfStep(FoodTypeData foodType)
    {
        TapBoardCell tapBoard = FindObjectOfType<TapBoardCell>();
        if (tapBoard != null)
        {
            TapBehaviour cutOnBoard = GetTapBehaviour(foodType);
            TapBehaviour cutBefore = stepIndex > 0 ? GetTapBehaviour(levelTutorial.TutorialItems[stepIndex - 1]) : null;
            if (cutOnBoard != null || (cutBefore != null && cutBefore.afterTapType == foodType))
            {
                return tapBoard.slotType;
            }
        }
        return SlotType.None;
    }

    private static TapBehaviour GetTapBehaviour(FoodTypeData foodType)
    {
        GameObject prefab = GamePlayController.Instance.SpawnNewPool(foodType);
        return prefab != null ? prefab.GetComponentInChildren<TapBehaviour>(true) : null;
    }

    private void EndTutorial()
    {
        isTutorialActive = false;
        tutorializedObjects.Clear();
        OnTutorialize?.Invoke(NoFood, SlotType.None, false);
    }
}
