/*
 * Button that restarts the current level through the gameplay controller after the base click
 * handling.
 */
using UnityEngine;

public class RestartButton : ButtonType
{
    protected override void OnButtonClick()
    {
        base.OnButtonClick();

        GamePlayController.Instance.RestartTheLevel();
    }
}
