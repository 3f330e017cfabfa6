/*
 * Pairs a connect id with its display name, answering a name request.
 */
using System;

public class UserNameResponseEventArgs : EventArgs
{
    public string ConnectUserId;
    public string UserName;

    public UserNameResponseEventArgs(string connectUserId, string username)
    {
        ConnectUserId = connectUserId;
        UserName = username;
    }
}
