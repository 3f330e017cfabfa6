using PlayerIOClient;

/// <summary>
/// Turns "pl_jnd" (the joined player's id) into a "playerConnected" event for a remote opponent.
/// </summary>
public class PlayerJoinedFightRoomAction : IMessageAction
{
    public PlayerJoinedFightRoomAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerJoined;
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("playerConnected", new PlayerConnectedEventArgs
        {
            ConnectUserID = message.GetString(0),
            Behavior = BehaviorType.RemoteControl
        });
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
