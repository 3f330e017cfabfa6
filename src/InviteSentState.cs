/*
 * Level-room state for a player whose battle invitation has been delivered and who is now on the
 * pre-matching screen. When the opponent agrees, the local player creates the fight room through
 * the level room and moves to "agreeandwaiting". A cancel from the opponent returns to "list", and
 * invitations from other players are refused. Ready and timer events from the dispatcher are
 * tracked while the state is active, and the opponent lives in Room.Opponent, which other
 * level-room states share.
 */
using System;
using Assets.Scripts.Network;

public class InviteSentState : RoomState<LevelRoom>, IEventListener
{
    public InviteSentState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }

    public event Action Activated;      //> Fires when Invite Send Room State activates
    public event Action OpponentChanged;//> Fires when Opponent player changed

    public void InvokeActivated()
    {
        if (Activated != null)
            Activated();
    }

    public void InvokeOpponentChanged()
    {
        if (OpponentChanged != null)
            OpponentChanged();
    }

    #region EventHandlers
    /// <summary>
    /// Registered at the end of OnEnter and removed in OnExit, so these handlers run only while
    /// this state is current.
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

    private bool _playerReady = false;
    private bool _enemyReady = false;
    
    private void OnPlayerReady(EventArgs args)
    {
        _playerReady = true;
    }
    
    private void OnEnemyReady(EventArgs args)
    {
        _enemyReady = true;
    }

    /// <summary>
    /// When the pre-matching timer runs out, the screen switches to the waiting panel but the state
    /// stays the same.
    /// </summary>
    private void OnTimerEnd(EventArgs args)
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
    }
    #endregion

    public override void ClickOnBackButton()
    {

    }

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Busy);
        InvokeActivated();
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("PreMatchingPanel"));
        EventDispatcher.Instance.Dispatch("prematchingTimerStart", null);
        _playerReady = false;
        _enemyReady = false;
        AddEventHandlers();
    }

    public override void OnExit()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Backed by Room.Opponent, so it reads the opponent that ListRoomState set when the invitation
    /// was sent.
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
    /// The inviting side creates the fight room for the local player and the opponent once the
    /// agree arrives, then moves to "agreeandwaiting". The connectUserId argument is used only in
    /// the log line.
    /// </summary>
    public void ReceiveAgree(string connectUserId)
    {
        UnityEngine.Debug.Log(string.Format("Create fightroom for fight {0} and {1}", connectUserId, PlayerIONetwork.Instance.Player.ConnectUserId));

        Room.CreateFightRoom(PlayerIONetwork.Instance.Player.ConnectUserId, OpponentPlayer.ConnectUserId);
        Room.Opponent = OpponentPlayer;
        Room.SetState("agreeandwaiting");
    }

    public void ReceiveCancel(string cancelPlayerId)
    {
        // Only a cancel from the current opponent returns the room to the list.
        if (OpponentPlayer.ConnectUserId != cancelPlayerId)
            return;
        UnityEngine.Debug.Log("Receive cancel");

        Room.SetState("list");
    }

    public void SendCancel()
    {
        // Sends a cancel with 0 as the third argument and spends energy; the state itself does not
        // change here.
        Messenger.SendMessage(new CancelMessage(PlayerIONetwork.Instance.Player.ConnectUserId, OpponentPlayer.ConnectUserId, 0));
        UnityEngine.Debug.Log("Invitation To player " + OpponentPlayer.ConnectUserId + " has been cancelled");
        Room.UseEnergy();
    }

    public void ReceiveInvitation(string connectUserID)
    {
	    // An invitation from anyone but the current opponent is refused with a cancel that carries
	    // 1 as the third argument. An invitation from the opponent itself is ignored.
	    if ( connectUserID != OpponentPlayer.ConnectUserId) 
        {
            Messenger.SendMessage(new CancelMessage(PlayerIONetwork.Instance.Player.ConnectUserId, connectUserID, 1));
        }

    }
    
    /// <summary>
    /// Turns a readyForBattle message addressed to the local player into the local
    /// prematchingEnemyReady event.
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
            case "sv_agree":
                ReceiveAgree(((AgreeMessage)message).FromID);
                break;
            case "sv_cancel":
                ReceiveCancel(((CancelMessage)message).FromID);
                break;
            case "sv_invitationToBattle":
                ReceiveInvitation(((InvitationToFightMessage)message).FromID);
                break;
            case "readyForBattle":
                ReceiveReady(message);
                break;
        }
    }
}
