/// <summary>
/// How a network game was set up.
/// </summary>
public enum MultiplayerGameType
{
    QuickPlay,
    Deathmatch,
    Cooperative,
    Duel
}
