/*
 * Response shape holding only a list of uid strings.
 */
using System.Collections.Generic;

public class IsFriendsRegisteredResponse
{
    public List<string> uids;
}
