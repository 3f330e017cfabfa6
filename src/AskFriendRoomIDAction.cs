using Assets.Scripts.Network;
using PlayerIOClient;

/// <summary>
/// The answer to AskFriendRoomIDMessage: the friend and the friend's service room. The level room
/// waits in "friendinvitesent" for the friend's answer.
/// </summary>
public class AskFriendRoomIDAction : IMessageAction
{
    public AskFriendRoomIDAction()
    {
    }

    public string Type
    {
        get
        {
            return "pl_ask_room";
        }
    }

    public void UpdateAction(Message message)
    {
        var answer = new AskFriendRoomIDMessage(message);
        var friend = new SyncPlayer(answer.TargetPlayerID);
        friend.ServiceRoomId = answer.RoomID;

        var room = PlayerIONetwork.Instance.LevelRoom;
        room.Opponent = friend;
        (room.StateByName("friendinvitesent") as FriendInviteSentState).OpponentPlayer = friend;
        room.SetState("friendinvitesent");
    }

    public void InstantAction(Message message)
    {
    }
}
