/*
 * Carries the friend's room id, user id and name from a fight challenge into
 * CallToBattlePopup.Init.
 */
using System;

public class CallToBattlePopupEventArgs : EventArgs
{
    public CallToBattlePopupEventArgs(string friendRoomId, string friendUserId, string friendUserName)
    {
        FriendRoomId = friendRoomId;
        FriendUserId = friendUserId;
        FriendUsetName = friendUserName;
    }

    public string FriendRoomId { get; set; }

    public string FriendUserId { get; set; }

    public string FriendUsetName { get; set; }
}
