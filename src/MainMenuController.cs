/*
 * Sets up the main menu by restoring normal time, playing menu music and marking the game state as
 * in the main menu.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    private void Start()
    {
        Time.timeScale = 1f;
        PlayMenuMusic();
        GameStateManager.Instance.CurrentGameState = GameState.InMainMenu;
    }

    private void PlayMenuMusic()
    {
        SoundManagerWwise.Instance.PlayLevelMusic(0);
    }


}
