/*
 * Runs once matchmaking has found a player: on entry it logs, switches the UI to the waiting panel
 * and relabels it through the event dispatcher. Messages, exit and back-button clicks are ignored
 * in this state.
 */
using PlayerIOClient;

public class ConnectingToLevelRoomAfterMatchMakingState : RoomState<LevelRoom>
{
    public ConnectingToLevelRoomAfterMatchMakingState(LevelRoom levelroom, Messenger messenger) :base(levelroom, messenger) {}

    public override void ReceiveMessage(BaseMessage message)
    {
        
    }

    public override void OnEnter()
    {
        UnityEngine.Debug.Log("Connecting to levelroom");
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
        EventDispatcher.Instance.Dispatch("changeLabelOnWaitingPanel", new ChangeLabelOnWaitingPanelEventArgs("Player found. Connecting..."));
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
        
    }
}
