/// <summary>
/// String keys naming the states of the room state machines, compared as raw strings, so callers
/// use these constants rather than literals.
/// </summary>
public class State
{
    public const string List = "list";
    public const string InviteSent = "invitesent";
    public const string InviteReceived = "invitereceived";
    public const string AgreeAndWaiting = "agreeandwaiting";

    /// <summary>
    /// The value is "busy", not a form of the constant's name.
    /// </summary>
    public const string NotInRoom = "busy";

    public const string FriendList = "friendlist";
    public const string FriendInviteReceived = "friendinvitereceived";
    public const string FriendInviteSent = "friendinvitesent";
    public const string FriendAgreeAndWaiting = "friendagreeandwaiting";
    public const string Fighting = "fighting";

    public const string ConnectingToLevelRoom = "connectingToLevelRoom";
    public const string TryingToSendInvite = "tryingToSendInvite";
    public const string PreparingToFightWithBot = "preparingToFightWithBot";

    public const string ConnectingToLevelRoomAfterMatchMaking = "connectingToLevelRomAfterMatchMaking";
    public const string WaitingUntilAnotherPlayerJoins = "waitingUntilAnotherPlayerJoins";
    public const string WaitingForEnemyEquipment = "waitingForEnemyEquipment";

    /// <summary>
    /// These three are the keys MatchingRoom registers in its state table, starting in
    /// NotInMatchingRoom.
    /// </summary>
    public const string NotInMatchingRoom = "notInMatchingRoom";
    public const string ConnectingToMatchingRoom = "connectingToMatchingRoom";
    public const string SearchingForOpponent = "searchingForOpponent";
}
