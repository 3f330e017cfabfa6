/*
 * Connecting step of the matching room: on entry it shows the waiting panel with a 20-unit timer,
 * and the back button drops the matching connection and puts the level room back into its
 * connecting state.
 */
using UnityEngine;

public class ConnectingToMatchingRoomState : RoomState<MatchingRoom>
{
    public ConnectingToMatchingRoomState(MatchingRoom room, Messenger messenger) : base(room, messenger)
    {
    }

    public override void ReceiveMessage(BaseMessage message)
    {
    }

    public override void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
        EventDispatcher.Instance.Dispatch("setWaitingTimer", new SetWaitingTimerEventArgs(20));
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
        // The state is switched before disconnecting, so the exit and entry hooks run while the
        // messenger is still connected.
        Room.SetState(State.NotInMatchingRoom);
        Room.Disconnect();
        PlayerIONetwork.Instance.LevelRoom.SetState(State.ConnectingToLevelRoom);
    }
}
