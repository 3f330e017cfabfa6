/*
 * Level-room state that shows a loading label on the waiting panel and waits for a player to be
 * added, then decides which side acts as inviter. While it is active it listens for
 * "playerRoomPlayerAdded", takes the first entry of Room.Players as the opponent, and switches to
 * the invite-sent or invite-received state.
 */
using System;
using System.Linq;
using Assets.Scripts.Network;

public class WaitingForEnemyEquipmentState : RoomState<LevelRoom>, IEventListener
{
    public WaitingForEnemyEquipmentState(LevelRoom room, Messenger messenger)
        : base(room, messenger)
    {

    }
    public override void ReceiveMessage(BaseMessage message)
    {

    }
    public override void OnEnter()
    {
        AddEventHandlers();
        EventDispatcher.Instance.Dispatch("changeLabelOnWaitingPanel", new ChangeLabelOnWaitingPanelEventArgs("Loading Equipment"));
    }
    public override void OnExit()
    {
        RemoveEventHandlers();
    }

    public override void ClickOnBackButton()
    {
        Room.SetState("list");
    }


    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerRoomPlayerAdded", ReceiveEquipment);

    }
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerRoomPlayerAdded", ReceiveEquipment);
    }

    private void ReceiveEquipment(EventArgs args)
    {
        // On first user entered - get enemy info
        Room.Opponent = Room.Players.First();

        SyncPlayer me = PlayerIONetwork.Instance.Player;
        // Comparing the two connect ids splits the roles. For example, with ids "b" and "a", "b"
        // compares at or above "a" and goes to "invitesent", while "a" goes to "invitereceived";
        // equal ids count as master.
        bool meIsMaster = String.Compare(me.ConnectUserId, Room.Opponent.ConnectUserId) >= 0;
        if (meIsMaster)
        {
            Room.SetState("invitesent");
        }
        else
        {
            Room.SetState("invitereceived");
        }
    }
}
