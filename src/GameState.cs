/// <summary>
/// Which kind of menu the game is in: the main menu or the in-game menu.
/// </summary>
public enum GameState
{
    InMainMenu,
    InGameMenu
}
