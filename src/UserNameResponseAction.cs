using PlayerIOClient;

/// <summary>
/// The answer to UserNameRequestMessage: a player's id and user name.
/// </summary>
public class UserNameResponseAction : IMessageAction
{
    public UserNameResponseAction()
    {
    }

    public string Type
    {
        get
        {
            return "userNameResponse";
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("userNameResponse", new UserNameResponseEventArgs(message.GetString(0), message.GetString(1)));
    }

    public void InstantAction(Message message)
    {
    }
}
