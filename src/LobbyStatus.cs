/// <summary>
/// State of the quick play lobby search.
/// </summary>
public enum LobbyStatus
{
    None,
    Searching,
    Found,
    Failed
}
