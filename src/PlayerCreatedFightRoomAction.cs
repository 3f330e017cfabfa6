/// <summary>
/// The opponent has created the fight room.
/// </summary>
public class PlayerCreatedFightRoomAction : PassToLevelRoomAction<CreatedFightRoomMessage>
{
    public PlayerCreatedFightRoomAction(LevelRoom room) : base(room, "pl_create_room")
    {
    }
}
