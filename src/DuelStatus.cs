/// <summary>
/// State of a duel between two friends, as the server reports it in a ping.
/// </summary>
public enum DuelStatus
{
    None,
    Invited,
    Accepted,
    Denied,
    Started,
    Finished,
    Cancelled
}
