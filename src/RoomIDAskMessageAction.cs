using PlayerIOClient;

/// <summary>
/// The service room's answer to RoomIDAskMessage names the level room to join.
/// </summary>
public class RoomIDAskMessageAction : IMessageAction
{
    public RoomIDAskMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return "pl_ask_room_id";
        }
    }

    public void UpdateAction(Message message)
    {
        PlayerIONetwork.Instance.CreateAndJoinLevelRoom(message.GetString(0));
    }

    public void InstantAction(Message message)
    {
    }
}
