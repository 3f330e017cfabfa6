/*
 * Carries a friend's user name to DeclineBattlePopup.Init, which shows it.
 */
using UnityEngine;
using System;

public class DeclineButtonPopupEventArgs : EventArgs
{
    public DeclineButtonPopupEventArgs(string friendUserName)
    {
        FriendUsetName = friendUserName;
    }

    public string FriendUsetName { get; set; }

}
