/// <summary>
/// Lists the game's states; Switch only acts while the state is Playing.
/// </summary>
public enum GameState
{
    Playing,
    Pasued,
    GameOver
}
