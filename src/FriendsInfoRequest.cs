/*
 * Request to integration/getFriends with no fields, and the response shape holding a list of
 * FriendInfo.
 */
using System.Collections.Generic;

internal class GetFriendsResponse
{
    public List<FriendInfo> friends;
}

internal class GetFriendsRequest : Request
{
    public GetFriendsRequest()
    {}
    
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/getFriends";
        }
    }

    #endregion
}
