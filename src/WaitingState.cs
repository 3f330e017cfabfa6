/*
 * Level-room state held while the player waits on an invited opponent; entering it marks the
 * player busy, shows the waiting panel and hides popups. A "pl_create_room" message from the
 * current opponent stores the fight room id, clears the connected flag and starts the battle,
 * while other senders are ignored. A "sv_cancel" message returns to "list", and the back button
 * cancels the invitation first.
 */
using System;

internal class WaitingState : RoomState<LevelRoom>
{
    public WaitingState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }

    public override void ClickOnBackButton()
    {
        SendCancel();
        // This runs after SendCancel has already switched to "connectingToLevelRoom", so the room
        // ends in "list".
        Room.SetState("list");
    }

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Busy);
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
        EventDispatcher.Instance.Dispatch("hideAllPopups", System.EventArgs.Empty);
    }

    public override void OnExit()
    {
    }

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type)
        {
            case "pl_create_room":
                ReceiveCreateFightRoomMessage(message as CreatedFightRoomMessage);
                break;
            case "sv_cancel":
                ReceiveCancel(message as CancelMessage);
                break;
        }
    }

    private void ReceiveCreateFightRoomMessage(CreatedFightRoomMessage createdFightRoomMessage)
    {
        // Only a room created by the opponent in Room.Opponent starts a battle.
        if (createdFightRoomMessage.FromID == Room.Opponent.ConnectUserId)
        {
            var roomId = createdFightRoomMessage.RoomID;
            PlayerIONetwork.Instance.FightRoomId = roomId;
            PlayerIONetwork.Instance.FightRoomConnected = false;
            PlayerIONetwork.Instance.GoToBattle();
        }
    }

    public void ReceiveCancel(CancelMessage cancelMessage)
    {
        UnityEngine.Debug.Log("Receive cancel");

        Room.SetState("list");
    }

    public void SendCancel()
    {
        Messenger.SendMessage(new CancelMessage(PlayerIONetwork.Instance.Player.ConnectUserId, Room.Opponent.ConnectUserId, 0));
        UnityEngine.Debug.Log("Invitation To player " + Room.Opponent.ConnectUserId + " has been cancelled");
        Room.SetState("connectingToLevelRoom");
    }
}
