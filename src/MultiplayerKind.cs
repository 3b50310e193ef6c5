/// <summary>
/// Kind of the current multiplayer game, kept in Session.MultiplayerKind.
/// </summary>
public enum MultiplayerKind
{
    None,
    Skirmish,
    QuickPlay,
    Deathmatch,
    Cooperative,
    DuelHuman,
    DuelNature
}
