/*
 * Idle level-room state where the player list is shown and invitations are sent or received.
 * Entering marks the player Ready, requests the player list and dispatches an activation event;
 * leaving dispatches the matching deactivation event. An ordinary invitation picks the inviter out
 * of Room.Players and moves to "invitereceived". A friend's call builds a new SyncPlayer and moves
 * to "friendinvitereceived", and sending an invitation moves to "tryingToSendInvite".
 */
using Assets.Scripts.Network;
using UnityEngine;

public class ListRoomState : RoomState<LevelRoom>
{
    public ListRoomState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {

    }

  
    public void InvokeActivated()
    {
        EventDispatcher.Instance.Dispatch("levelroomListStateActivated", null);
    }

    public void InvokeDeactivated()
    {
        EventDispatcher.Instance.Dispatch("levelroomListStateDeactivated", null);
    }

    public void ReceiveInvitation(string connectUserId)
    {
        // Find returns null when the inviter is not in Room.Players, and the switch still happens.
        Room.Opponent = Room.Players.Find((x) => x.ConnectUserId == connectUserId);
        
        Room.SetState("invitereceived");

        // The inviter is told with an "invitationReceived" message, the type
        // TryingToSendInvitationState waits for before moving to "invitesent".
        Messenger.SendMessage(new FromToTargetMessage(PlayerIONetwork.Instance.Player.ConnectUserId, connectUserId, "invitationReceived"));
        UnityEngine.Debug.Log("Invitation from " + connectUserId + " received");

        Handheld.Vibrate();
    }

    public void ReceiveInvitationFromFriend(string friendConnectID, string roomID)
    {
        // The friend is not looked up in Room.Players. A new SyncPlayer carries only the connect
        // id and the service room id from the call, and it is set both on the room and on the
        // friend state.
        SyncPlayer friend = new SyncPlayer(friendConnectID);
        friend.ServiceRoomId = roomID;
       
        Room.Opponent = friend;

        // friend is player field from state invite received with friend type
        (Room.StateByName("friendinvitereceived") as FriendInviteReceivedState).OpponentPlayer = friend;
        Room.SetState("friendinvitereceived");

        UnityEngine.Debug.Log("Invitation from friend " + friendConnectID + " received");

        Handheld.Vibrate();
    }

    public void SendInvitePlayer(string connectUserId)
    {
        // The invite goes out only for a player present in the list; an unknown connect id is only
        // logged and the state stays on the list.
        SyncPlayer player = Room.Players.Find(x => x.ConnectUserId == connectUserId);
        if (player != null)
        {
            Messenger.SendMessage(new InviteToBattleMessage(player.ConnectUserId));
            Room.SetState("tryingToSendInvite");
            Room.Opponent = player;
            UnityEngine.Debug.Log("Invite player " + connectUserId);
        }
        else
        {
            UnityEngine.Debug.Log(string.Format("Can't send invitation to player {0} because there is no such player in levelroom", connectUserId));
        }
    }

    #region Methods
    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type) 
        {
            case "sv_invitationToBattle":
                ReceiveInvitation(((InvitationToFightMessage)message).FromID);
                break;
            case "pl_call_to_battle":
                FriendCallToBattleMessage invitationMessage = (FriendCallToBattleMessage)message;
                ReceiveInvitationFromFriend(invitationMessage.PlayerConnectID, invitationMessage.RoomID);
                break;
        }
    }

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Ready);
        
        // Entering asks the server for a fresh player list through the level room's messenger, so
        // Room.Players can be used by the lookups above.
        PlayerIONetwork.Instance.LevelRoom.Messenger.SendMessage(new PlayerListMessage());

        InvokeActivated();
    }

    public override void OnUpdate()
    {
    }

    public override void OnExit()
    {
        InvokeDeactivated();
    }

    public override void ClickOnBackButton()
    {
        // Back moves the room to "busy".
        Room.SetState("busy");
    }
    #endregion
}
