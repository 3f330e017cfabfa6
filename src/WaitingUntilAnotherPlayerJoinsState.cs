/// <summary>
/// Level-room state that waits for an opponent: on entry it subscribes to player-added events,
/// relabels the waiting panel and asks for the player list, and on exit it unsubscribes. The added
/// player becomes the opponent, and the ordinal order of the two connect user IDs picks which side
/// sends the invite.
/// </summary>
public class WaitingUntilAnotherPlayerJoinsState : RoomState<LevelRoom>, IEventListener
{
    public WaitingUntilAnotherPlayerJoinsState(LevelRoom room, Messenger messenger) : base(room, messenger)
    {

    }

    public override void ReceiveMessage(BaseMessage message)
    {

    }

    public override void OnEnter()
    {
        AddEventHandlers();
        EventDispatcher.Instance.Dispatch("changeLabelOnWaitingPanel", new ChangeLabelOnWaitingPanelEventArgs("Connected. Waiting Opponent..."));
        PlayerIONetwork.Instance.LevelRoom.Messenger.SendMessage(new PlayerListMessage());
    }

    public override void OnExit()
    {
        RemoveEventHandlers();
    }

    public override void ClickOnBackButton()
    {
        Room.SetState(State.List);
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerRoomPlayerAdded", OnPlayerAdded);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerRoomPlayerAdded", OnPlayerAdded);
    }

    private void OnPlayerAdded(System.EventArgs args)
    {
        LevelRoomPlayerAddedEventArgs re = args as LevelRoomPlayerAddedEventArgs;
        Room.Opponent = re.Player;
        // For distinct IDs the two clients get opposite results: local "b" against opponent "a"
        // sends the invite, while "a" against "b" receives it.
        if (string.CompareOrdinal(PlayerIONetwork.Instance.Player.ConnectUserId, Room.Opponent.ConnectUserId) >= 0)
        {
            Room.SetState(State.InviteSent);
        }
        else
        {
            Room.SetState(State.InviteReceived);
        }
    }
}
