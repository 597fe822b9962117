/*
 * Button that closes the application after the click sound.
 */
using UnityEngine;

public class GameQuitButton : ButtonType
{
    public GameQuitButton()
    {
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        Application.Quit();
    }
}
