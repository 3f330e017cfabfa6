using PlayerIOClient;

/// <summary>
/// Makes the remote player's weapon stop shooting: "weaponStope" for the sender's slot.
/// </summary>
public class StopShootingAction : IMessageAction
{
    public StopShootingAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerStoppedShooting;
        }
    }

    public void UpdateAction(Message message)
    {
        EndShootingMessage m = new EndShootingMessage(message);
        EventDispatcher.Instance.Dispatch("weaponStope", new WeaponShootEventArgs((int)m.Slot, m.FromID));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
