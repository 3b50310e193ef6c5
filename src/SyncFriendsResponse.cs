/// <summary>
/// Response shape for one synced friend: uid, name and photo url.
/// </summary>
public class SyncFriendsResponse
{
    public string uid;
    public string name;
    public string photo;
}
