using PlayerIOClient;

/// <summary>
/// Turns a "pl_ht" hit into a "playerDamaged" event: camera shake and the impact sound of the weapon.
/// </summary>
public class PlayerHittedMessageAction : IMessageAction
{
    public PlayerHittedMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerHit;
        }
    }

    public void UpdateAction(Message message)
    {
        PlayerHitMessage m = new PlayerHitMessage(message);
        EventDispatcher.Instance.Dispatch("playerDamaged", new PlayerDamagedEventArgs
        {
            WeaponType = m.WeaponType,
            WeaponSlot = m.WeaponSlot,
            IsDirectDamage = m.IsDirectHit
        });
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
