/*
 * Carries a list of friend records for the social hub's friends list.
 */
using System;
using System.Collections.Generic;

public class SocialHubFriendsListEventArgs : EventArgs
{
    public List<FriendRecord> Friends;

    public SocialHubFriendsListEventArgs(List<FriendRecord> friends)
    {
        Friends = friends;
    }
}
