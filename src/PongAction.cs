using PlayerIOClient;

/// <summary>
/// The service room's answer to a ping.
/// </summary>
public class PongAction : IMessageAction
{
    public PongAction()
    {
    }

    public string Type
    {
        get
        {
            return "pong";
        }
    }

    public void UpdateAction(Message message)
    {
    }

    public void InstantAction(Message message)
    {
        PlayerIONetwork.Instance.Pong();
    }
}
