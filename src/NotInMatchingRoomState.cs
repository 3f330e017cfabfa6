/*
 * Idle matching-room state whose hooks are all empty, so messages and back-button clicks are
 * ignored while outside the room.
 */
using UnityEngine;

public class NotInMatchingRoomState : RoomState<MatchingRoom>
{
    private MatchingRoom _room;

    public NotInMatchingRoomState(MatchingRoom room, Messenger messenger) : base(room, messenger)
    {
        _room = room;
    }

    public override void ReceiveMessage(BaseMessage message)
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
    }
}
