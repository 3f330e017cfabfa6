using PlayerIOClient;

/// <summary>
/// Turns the enemy's "pl_powerup" into a "powerUpActivated" event, which PowerUpExecutor plays back.
/// </summary>
public class PowerUpAction : IMessageAction
{
    public PowerUpAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PowerUp;
        }
    }

    public void UpdateAction(Message message)
    {
        PowerUpMessage m = new PowerUpMessage(message);
        EventDispatcher.Instance.Dispatch("powerUpActivated", new PowerUpActivatedEventArgs(m.Context));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
