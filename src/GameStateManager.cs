/// <summary>
/// Lazily created single instance that holds the game's current GameState for any caller to read or
/// set.
/// </summary>
public class GameStateManager
{
    private static GameStateManager instance;

    public GameState CurrentGameState { get; set; }

    public static GameStateManager Instance => instance ?? (instance = new GameStateManager());
}
