/*
 * Asks for the display name of the user with the given connect id.
 */
using System;

public class UserNameRequestEventArgs : EventArgs
{
    public string ConnectUserId;

    public UserNameRequestEventArgs(string connectUserId)
    {
        ConnectUserId = connectUserId;
    }
}
