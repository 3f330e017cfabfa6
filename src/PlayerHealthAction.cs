using PlayerIOClient;

/// <summary>
/// Turns "sv_health" (player id, health as a fraction of full) into a "healthChanged" event.
/// </summary>
public class PlayerHealthAction : IMessageAction
{
    public PlayerHealthAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerHealth;
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("healthChanged", new HealthChangedEventArgs
        {
            ConnectUserId = message.GetString(0),
            NewHealth = message.GetFloat(1)
        });
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
