/*
 * Button that plays the click sound and asks GamePlayController to move to the next level.
 */
using UnityEngine;

public class GoToNextLevelButton : ButtonType
{
    public GoToNextLevelButton()
    {
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        GamePlayController.Instance.GoToNextLevel();
    }
}
