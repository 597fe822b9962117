/*
 * Button that, after base click handling, asks GamePlayController to quit.
 */
using UnityEngine;


public class MainMenuButton : ButtonType
{
    override protected void OnButtonClick()
    {
        base.OnButtonClick();
        GamePlayController.Instance.QuitTheGame();
    }
}
