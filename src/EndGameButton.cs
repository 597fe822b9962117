/*
 * End-of-game button: on click it clears the level-up-in-game flag on GamePlayController and then
 * asks it to end the game.
 */
using UnityEngine;

public class EndGameButton : ButtonType
{
    private MenuSystem menuSystem;

    public EndGameButton()
    {
    }

    private void Start()
    {
        menuSystem = GetComponentInParent<MenuSystem>();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        // The flag is cleared before EndOfTheGame runs, so that call already sees it as false.
        GamePlayController.Instance.LevelUpInGame = false;
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);
        GamePlayController.Instance.EndOfTheGame();
    }
}
