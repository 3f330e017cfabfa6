/*
 * Carries the MessagesListItem that a ShowUserMessage or deleteUserMessages event refers to.
 */
using System;

public class UserMessagesEventArgs : EventArgs
{
    public MessagesListItem Item;

    public UserMessagesEventArgs(MessagesListItem item)
    {
        Item = item;
    }
}
