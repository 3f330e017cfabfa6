/*
 * Level-room state for a player who has received a battle invitation and is on the pre-matching
 * screen. Entering switches to the pre-matching panel, subscribes to dispatcher events and starts
 * the timer; leaving raises Deactivated and unsubscribes. The local player sends an agree when
 * both sides report ready or when the timer ends, which moves the room to "agreeandwaiting".
 * Messages from the opponent can cancel back to "list", start the battle in a fight room the
 * opponent created, or mark the enemy as ready.
 */
using System;
using Assets.Scripts.Network;

public class InviteReceivedState : RoomState<LevelRoom>, IEventListener
{
    public InviteReceivedState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }
    
    public event Action Activated;      //> Level room state activated
    public event Action Deactivated;
    public event Action OpponentChanged;

    public void InvokeActivated()
    {
        if (Activated != null)
            Activated();
    }

    public void InvokeDeactivated()
    {
        if (Deactivated != null)
            Deactivated();
    }

    public void InvokeOpponentChanged()
    {
        if (OpponentChanged != null)
            OpponentChanged();
    }

    public override void ClickOnBackButton()
    {

    }
    
    
    /// <summary>
    /// Ready flags for the two sides. They are cleared on every entry and are only acted on
    /// together, in CheckIfBothReady.
    /// </summary>
    private bool _playerReady = false;
    private bool _enemyReady = false;

	public override void OnEnter()
 	{
        Room.UpdateStatus(Statuses.Busy);
        InvokeActivated();
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("PreMatchingPanel"));
        AddEventHandlers();
        EventDispatcher.Instance.Dispatch("prematchingTimerStart", null);
        _playerReady = false;
        _enemyReady = false;
	}
	
    public override void OnExit()
    {
        InvokeDeactivated();
        RemoveEventHandlers();
    }

    /// <summary>
    /// Kept on the level room rather than in this state, so it is shared with every state that
    /// reads Room.Opponent; the setter also raises OpponentChanged.
    /// </summary>
    public SyncPlayer OpponentPlayer 
	{ 
        get
        {
            return Room.Opponent;
        }
        set
        {
            Room.Opponent = value;
            InvokeOpponentChanged();
        }
    }
    

    /// <summary>
    /// Reached from CheckIfBothReady or OnTimerEnd. It sends an agree from the local player to the
    /// opponent over the messenger, then moves to "agreeandwaiting".
    /// </summary>
    public void SendAgree()
    {
        UnityEngine.Debug.Log("Agree to fight with " + OpponentPlayer.ConnectUserId);

        AgreeMessage agreeMessage = new AgreeMessage();
        agreeMessage.Init(PlayerIONetwork.Instance.Player.ConnectUserId, OpponentPlayer.ConnectUserId);
        Messenger.SendMessage(agreeMessage);
     
        // Writes Room.Opponent directly, so OpponentChanged is not raised here.
        Room.Opponent = OpponentPlayer;
        Room.SetState("agreeandwaiting");
    }

    /// <summary>
    /// Tells the opponent the invitation is declined, with 0 as the third argument, and spends
    /// energy. The state itself does not change here.
    /// </summary>
    public void SendCancel()
    {
        Messenger.SendMessage(new CancelMessage(PlayerIONetwork.Instance.Player.ConnectUserId, OpponentPlayer.ConnectUserId, 0));
        UnityEngine.Debug.Log("Invitation FROM player " + OpponentPlayer.ConnectUserId + " has been cancelled");
        Room.UseEnergy();
    }

    public void ReceiveCancel(string cancelPlayerId)
    {
        // A cancel from anyone other than the current opponent is ignored, so only the opponent
        // can end this state this way.
        if (OpponentPlayer.ConnectUserId != cancelPlayerId)
            return;
        UnityEngine.Debug.Log("Receive cancel");

        Room.SetState("list");
    }

    /// <summary>
    /// A fight room announced by the opponent starts the battle: the room id is stored,
    /// FightRoomConnected is cleared and GoToBattle is called. A room announced by any other player
    /// is only logged.
    /// </summary>
    public void ReceiveFightRoomMessage(CreatedFightRoomMessage createdFrMessage)
    {
        if (OpponentPlayer.ConnectUserId == createdFrMessage.FromID)
        {
            UnityEngine.Debug.Log("player created fighting room: " + createdFrMessage.RoomID + " :)");
            string roomId = createdFrMessage.RoomID;

            PlayerIONetwork.Instance.FightRoomId = roomId;
            PlayerIONetwork.Instance.FightRoomConnected = false;
            PlayerIONetwork.Instance.GoToBattle();
        }
        else
        {
            // Not a valid agree, some deal with other player in progress
            UnityEngine.Debug.Log("Im waiting for another player to agree or create room.");
        }
    }
    
    /// <summary>
    /// A readyForBattle message addressed to the local player is turned into the local
    /// prematchingEnemyReady event. OnEnemyReady picks that up while the handlers are registered.
    /// </summary>
    public void ReceiveReady(BaseMessage message)
    {
        FromToTargetMessage msg = message as FromToTargetMessage;
        if (msg.TargetID == PlayerIONetwork.Instance.Player.ConnectUserId)
        {
            EventDispatcher.Instance.Dispatch("prematchingEnemyReady", null);
        }
    }

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type) 
        {
            case "sv_cancel":
                ReceiveCancel(((CancelMessage)message).FromID);
                break;
            case "pl_create_room":

                ReceiveFightRoomMessage(message as CreatedFightRoomMessage);
                break;
            case "readyForBattle":
                ReceiveReady(message);
                break;

        }
    }


    #region EventHandlers
    /// <summary>
    /// Registered in OnEnter and removed in OnExit, so the three pre-matching events reach this
    /// state only while it is current.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("prematchingScreenTimerEnd", OnTimerEnd);
        EventDispatcher.Instance.AddEventHandler("prematchingPlayerReady", OnPlayerReady);
        EventDispatcher.Instance.AddEventHandler("prematchingEnemyReady", OnEnemyReady);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("prematchingScreenTimerEnd", OnTimerEnd);
        EventDispatcher.Instance.RemoveEventHandler("prematchingPlayerReady", OnPlayerReady);
        EventDispatcher.Instance.RemoveEventHandler("prematchingEnemyReady", OnEnemyReady);
    }
    
    private void OnPlayerReady(EventArgs args)
    {
        _playerReady = true;
        CheckIfBothReady();
    }
    
    private void OnEnemyReady(EventArgs args)
    {
        _enemyReady = true;
        CheckIfBothReady();
    }
    
    /// <summary>
    /// Acts only when both flags are set. For example, if the player is ready first, _enemyReady is
    /// still false and nothing happens until the enemy's ready event arrives; that event then stops
    /// the timer and sends the agree.
    /// </summary>
    private void CheckIfBothReady()
    {
        if (_playerReady && _enemyReady)
        {
            EventDispatcher.Instance.Dispatch("prematchingTimerStop", null);
            SendAgree();
        }
    }

    //! Event handler for timeout
    private void OnTimerEnd(EventArgs args)
    {
        // Agrees on timeout whatever the ready flags say.
        SendAgree();
        UnityEngine.Debug.Log("SendAgree");
    }
    #endregion
}
