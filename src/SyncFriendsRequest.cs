/// <summary>
/// Sends the social network's friend data; the server answers with the friends it knows.
/// </summary>
public class SyncFriendsRequest : Request
{
    public string syncData;

    public SyncFriendsRequest(string syncData)
    {
        this.syncData = syncData;
    }

    public override string url
    {
        get { return "integration/syncFriends"; }
    }
}
