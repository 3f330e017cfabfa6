using PlayerIOClient;

/// <summary>
/// Turns "pl_lft" (the leaving player's id) into a "playerLeft" event.
/// </summary>
public class PlayerLeftFightRoomAction : IMessageAction
{
    public PlayerLeftFightRoomAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerLeft;
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("playerLeft", new PlayerLeftEventArgs { ConnectUserID = message.GetString(0) });
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
