using PlayerIOClient;

/// <summary>
/// Answers the fight room equipment request InitBattleState sends for each player:
/// "pl_user_eq_rp" becomes an "equipmentReceived" event, which builds that player's robot.
/// </summary>
public class UserFightEquipmentResponseAction : IMessageAction
{
    public UserFightEquipmentResponseAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.UserEquipmentResponse;
        }
    }

    public void UpdateAction(Message message)
    {
        UserEquipmentResponseMessage m = new UserEquipmentResponseMessage(message);
        EventDispatcher.Instance.Dispatch("equipmentReceived", new EquipmentResponseEventArgs(m));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
