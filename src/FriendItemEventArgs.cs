/*
 * Carries the FriendItem row that raised a friends-list event.
 */
using System;

public class FriendItemEventArgs : EventArgs
{
    public FriendItem FriendItem;

    public FriendItemEventArgs(FriendItem friendItem)
    {
        FriendItem = friendItem;
    }
}
