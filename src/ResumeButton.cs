/*
 * Button that plays the press sound and resumes the paused game after the base click handling.
 */
using UnityEngine;

public class ResumeButton : ButtonType
{
    protected override void OnButtonClick()
    {
		base.OnButtonClick();

        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);

        GamePlayController.Instance.ResumeTheGame();
    }
}
