/*
 * Exposes friend-list support and the friend list by forwarding to Session.IntegrationService.
 */
using System.Collections.Generic;
using UnityEngine;

static class Friends
{
    public static bool IsFriendsSupported()
    {
        return Session.IntegrationService.IsFriendsSupported();
    }

    public static List<FriendInfo> GetFriends()
    {
        return Session.IntegrationService.GetFriends();
    }
}
