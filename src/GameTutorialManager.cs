using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level's tutorial: while it is on, only the tutorial's items and slots stay clickable.
/// </summary>
public class GameTutorialManager : MonoBehaviour
{
    public static Action<FoodTypeData, SlotType, bool> OnTutorialize;

    public List<GameObject> tutorializedObjects = new List<GameObject>();

    private bool isTutorialActive;
    public bool IsTutorialActive => isTutorialActive;

    public void Init()
    {
        throw new NotImplementedException("issue 8");
    }

    public void StartTutorial(TutorialElement tutorial)
    {
        throw new NotImplementedException("issue 8");
    }

    public void UpdateState(TutorialEvent tutorialEvent, GameObject first = null, GameObject second = null)
    {
        if (!isTutorialActive)
        {
            return;
        }
        throw new NotImplementedException("issue 8");
    }
}
