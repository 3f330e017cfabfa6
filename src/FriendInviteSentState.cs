/*
 * Level-room state held while the local player waits for a called friend to answer a battle call.
 * It reacts to the friend's reply, to calls from other friends and to the opponent's equipment. An
 * acceptance either joins the fight room the friend already made, or creates one through the level
 * room, hands the opponent to the "friendagreeandwaiting" state and switches there. A refusal
 * returns to "list" and raises a decline popup. Listeners follow progress through Activated,
 * OpponentChanged and RobotBuilt, and OpponentPlayer has to be set before messages arrive, since
 * the handlers read it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;

public class FriendInviteSentState : RoomState<LevelRoom>
{
    public FriendInviteSentState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }
    
    /// <summary>
    /// Opponent being called; assign it through OpponentPlayer so OpponentChanged fires. The
    /// call-to-battle and equipment cases and the back button read it directly.
    /// </summary>
    private SyncPlayer _opponentPlayer;
    public event Action Activated;          //! Fires when state activates
    public event Action OpponentChanged;
    public event Action RobotBuilt;         //! Fires when enemy has robot built and ready for battle
    
    /// <summary>
    /// Assigning always raises OpponentChanged, even when the same player is set again.
    /// </summary>
    public SyncPlayer OpponentPlayer
	{
        get
        {
            return _opponentPlayer;
        }
        set
        {
            _opponentPlayer = value;
            InvokeOpponentChanged();
        }
    }
    
    //---------------------------------------------
    // Invoke events
    public void InvokeActivated()
    {
       // The null check skips raising the event when nobody has subscribed; the other Invoke
       // methods follow the same pattern.
       if (Activated != null)
           Activated();
    }

    public void InvokeOpponentChanged()
    {
        if (OpponentChanged != null)
            OpponentChanged();
    }

    public void InvokeRobotBuilt()
    {
        if (RobotBuilt != null)
            RobotBuilt();
    }
    
    //---------------------------------------------

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type) 
        {
            // Reply from the called friend: Answer chooses between accept and decline, and on
            // accept a non-empty RoomID chooses between joining and creating.
            case "pl_answer_to_friend":
                AnswerToFightWithFriendMessage answerToFightMessage = (AnswerToFightWithFriendMessage )message;
                if(answerToFightMessage.Answer)
                {
                    // agree: a friend who accepted from the call popup has already created the
                    // fight room and sends its id, which is joined; without one it is created here
                    if (answerToFightMessage.RoomID != string.Empty)
                        ((FriendWaitingState)Room.StateByName("friendagreeandwaiting")).ReceiveCreateFightRoomMessage(answerToFightMessage);
                    else
                        ReceiveAgreeMessage(answerToFightMessage);
                }
                else
                {
                    // cancel
                    ReceiveCancelMessage(answerToFightMessage);
                }
                break;
            // Call from another friend while this one is pending. Unless it comes from the current
            // opponent, it is refused by joining that caller's room with join data carrying Answer
            // "false" and an empty RoomID. The local state does not change.
            case "pl_call_to_battle":
                FriendCallToBattleMessage invitationMessage = (FriendCallToBattleMessage)message;
                if (invitationMessage.PlayerConnectID != _opponentPlayer.ConnectUserId)
                {
                    // The connect callback is empty, so nothing here acts on the resulting
                    // connection.
                    PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(invitationMessage.RoomID, new Dictionary<string, string>()
                    {
                        {"AnswerToFight",invitationMessage.PlayerConnectID }, {"RoomID",string.Empty },{"Answer","false" }                       
                    },
                    (PlayerIOClient.Connection connection)=>
                    {
                    }
                    );
                    
                }
               
                break;
            // The opponent's equipment is stored on the SyncPlayer and the robot is built from it
            // before RobotBuilt fires, so listeners see a finished robot.
            case "pl_user_eq_rp":
                UserEquipmentResponseMessage uerm  = (UserEquipmentResponseMessage)message;
                _opponentPlayer.SetEquipment(uerm);
                _opponentPlayer.BuildRobot();
                InvokeRobotBuilt();
                break;
        }       
    }
   
    public override void OnEnter()
    {
        // Marks the local player Busy in the level room while the call is pending.
        Room.UpdateStatus(Statuses.Busy);
        
        InvokeActivated();
    }
    
    public override void OnExit()
    {

    }

    /// <summary>
    /// The back button withdraws the call by joining the friend's service room with Answer "false",
    /// then returns to the list straight away, without waiting on the join callback.
    /// </summary>
    public override void ClickOnBackButton()
    {
        PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(OpponentPlayer.ServiceRoomId, new Dictionary<string, string>()
                {
                    {"AnswerToFight",OpponentPlayer.ConnectUserId }, {"RoomID",string.Empty },{"Answer","false" }                    
                },
                        (PlayerIOClient.Connection connection)=>
                        {
                        }
                       );
        Room.SetState("list");
    }

    /// <summary>
    /// Accept path when the friend sent no room id. The Debug.Log calls only record the opponent
    /// room ids held by this state and the two other friend states.
    /// </summary>
    public void ReceiveAgreeMessage(AnswerToFightWithFriendMessage message)
    {
        UnityEngine.Debug.Log(string.Format("Create fightroom for friend fight {0} and {1}", PlayerIONetwork.Instance.Player.ConnectUserId, message.PlayerConnectID));
        UnityEngine.Debug.Log("rid:" + OpponentPlayer.ServiceRoomId);

        // prevEnemy is used only for logging; it holds each other friend state's opponent in turn
        // and may be null.
        SyncPlayer prevEnemy = (Room.StateByName("friendagreeandwaiting") as FriendWaitingState).OpponentPlayer;
        if (prevEnemy != null)
            UnityEngine.Debug.Log("rid:" + prevEnemy.ServiceRoomId);
        prevEnemy = (Room.StateByName("friendinvitereceived") as FriendInviteReceivedState).OpponentPlayer;
        if (prevEnemy != null)
            UnityEngine.Debug.Log("rid:" + prevEnemy.ServiceRoomId);
        

        // The fight room is created before OpponentPlayer is handed over. The
        // "friendagreeandwaiting" state keeps its own OpponentPlayer field, which its cancel path
        // reads, so it has to be filled before the switch.
        PlayerIONetwork.Instance.LevelRoom.CreateFriendFightRoom(PlayerIONetwork.Instance.Player, OpponentPlayer);

        ((FriendWaitingState)Room.StateByName("friendagreeandwaiting")).OpponentPlayer = OpponentPlayer;
        Room.SetState("friendagreeandwaiting");
    }

    /// <summary>
    /// Decline from the friend: the state returns to "list" first, then the decline popup event is
    /// dispatched with the friend's user name.
    /// </summary>
    public void ReceiveCancelMessage(AnswerToFightWithFriendMessage message)
    {
        UnityEngine.Debug.Log("Receive cancel");
        Room.SetState("list");
        EventDispatcher.Instance.Dispatch("declineToBattlePopupShow", new DeclineButtonPopupEventArgs(message.UserName));
    }
}
