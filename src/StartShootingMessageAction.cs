using PlayerIOClient;

/// <summary>
/// Makes the remote player's weapon start shooting: "weaponShoot" for the sender's slot.
/// </summary>
public class StartShootingMessageAction : IMessageAction
{
    public StartShootingMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerShooting;
        }
    }

    public void UpdateAction(Message message)
    {
        StartShootingMessage m = new StartShootingMessage(message);
        EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(m.Slot, m.FromID));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
