
/// <summary>
/// Plain data holder pairing a game id with a session id.
/// </summary>
public class LobbyGameInfo
{
    public string gameId;
	public string sessionId;
}
