/// <summary>
/// Matching-room state held while the player waits to be paired with an opponent: entering it shows
/// the waiting panel and leaving it stops the room timer. A "matchAskOpponent" message marks the
/// level room busy, creates and joins a level room under the message's room id, and moves the
/// matching room to "notInMatchingRoom". The back button leaves matching, disconnects and
/// reconnects to the level room.
/// </summary>
public class SearchingOpponentState : RoomState<MatchingRoom>
{
    public SearchingOpponentState(MatchingRoom room, Messenger messenger) : base(room, messenger)
    {
    }

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type)
        {
            case "matchAskOpponent":
                OnOpponentFound(message as MatchAskOpponentMessage);
                break;
        }
    }

    public override void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
    }

    public override void OnExit()
    {
        Room.DisableTimer();
    }

    public override void ClickOnBackButton()
    {
        Room.SetState("notInMatchingRoom");
        Room.Disconnect();
        PlayerIONetwork.Instance.LevelRoom.SetState("connectingToLevelRoom");
    }

    private void OnOpponentFound(MatchAskOpponentMessage message)
    {
        var isJoiningRoom = false;

        PlayerIONetwork.Instance.LevelRoom.SetState("busy");
        PlayerIONetwork.Instance.CreateAndJoinLevelRoom(message.RoomId, "waitingUntilAnotherPlayerJoins", isJoiningRoom);
        PlayerIONetwork.Instance.LevelRoom.SetState("connectingToLevelRomAfterMatchMaking");
        Room.SetState("notInMatchingRoom");
    }
}
