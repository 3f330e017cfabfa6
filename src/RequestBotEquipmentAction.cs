using PlayerIOClient;

/// <summary>
/// In a bot fight the server asks for the bot's equipment ("bt_request_bot_equipment"); the answer is
/// the bot chosen before the fight (PreparingToFightWithBot sets Player.Bot), sent as an equipment
/// response.
/// </summary>
public class RequestBotEquipmentAction : IMessageAction
{
    public RequestBotEquipmentAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.RequestBotEquipment;
        }
    }

    public void UpdateAction(Message message)
    {
        var bot = PlayerIONetwork.Instance.Player.Bot;
        var mech = bot.CurrentMechContext;
        var response = new UserEquipmentResponseMessage();
        response.ConnectUserId = bot.ConnectUserId;
        response.UserName = bot.UserName;
        response.Level = bot.Level;
        response.MechId = mech.Name;
        response.SkinId = mech.SkinId;
        response.GearLevel = mech.UpgradeLevel;
        response.GearLevels = mech.WeaponUpgrades;
        response.LeftWeaponIndex = mech.LeftWeaponIndex;
        response.RightWeaponIndex = mech.RightWeaponIndex;
        PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(response);
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
