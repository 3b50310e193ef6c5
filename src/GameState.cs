/// <summary>
/// State of a network game session.
/// </summary>
public enum GameState
{
    None,
    Waiting,
    Connecting,
    Playing,
    Finished
}
