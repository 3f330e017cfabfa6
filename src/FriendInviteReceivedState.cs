/*
 * Handles a friend's fight invitation inside the level room's state machine. On entry it marks the
 * player busy, raises Activated, then sends agreement by joining the friend's service room with
 * Answer "true". It then hands the opponent to the "friendagreeandwaiting" state and switches to
 * it. The decline paths join that same room with Answer "false" and return to "list". Equipment
 * responses for the opponent build its robot, and friend answers either start the battle or fall
 * back to the list.
 */
using System.Collections.Generic;
using PlayerIOClient;

using UnityEngine;

using Assets.Scripts.Network;

public class FriendInviteReceivedState : RoomState<LevelRoom>
{
    

    /// <summary>
    /// Set through OpponentPlayer before entry; every handler and sender reads its ConnectUserId or
    /// ServiceRoomId, so entering while it is null throws.
    /// </summary>
    private SyncPlayer _opponentPlayer;
    
    public FriendInviteReceivedState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger) { }

    public event System.Action Activated;
    public event System.Action OpponentChanged;
    public event System.Action RobotBuilt;

    public SyncPlayer OpponentPlayer
    {
        get { return _opponentPlayer; }
        // Every assignment raises OpponentChanged, even when the same player is assigned again.
        set
        {
            _opponentPlayer = value;
            InvokeOpponentChanged();
        }
    }

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type)
        {
            // Responses for other users are ignored; only the current opponent's equipment
            // rebuilds its robot and raises RobotBuilt.
            case "pl_user_eq_rp":
                var equipmentMessage = (UserEquipmentResponseMessage)message;
                if (equipmentMessage.ConnectUserId == _opponentPlayer.ConnectUserId)
                {
                    _opponentPlayer.SetEquipment(equipmentMessage);
                    _opponentPlayer.BuildRobot();
                    InvokeRobotBuilt();
                }
                break;
            // An Answer of true carries the fight room to join; false means the friend declined.
            case "pl_answer_to_friend":
                var answerMessage = (AnswerToFightWithFriendMessage) message;
                if (answerMessage.Answer)
                {
                    ReceiveRoom(answerMessage);
                }
                else
                {
                    ReceiveCancelMessage(answerMessage);
                }
                break;
        }
    }

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Busy);

        InvokeActivated();
        Debug.Log("friendInvitereceived. onenter");
        // SendAgree ends by switching to the waiting state, so entering this state replies with
        // agreement without any user action.
        SendAgree();
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
        // Without the friend's service room there is nowhere to send the refusal, so the click is
        // ignored and the state stays.
        if (string.IsNullOrEmpty(_opponentPlayer.ServiceRoomId))
        {
            UnityEngine.Debug.LogWarning("service room of friend is unknown");
            return;
        }

        var multiplayer = PlayerIONetwork.Instance.Client.Multiplayer;
        var serviceRoomId = _opponentPlayer.ServiceRoomId;
        // Same refusal payload as SendCancel, but this path does not call UseEnergy.
        var dictionary = new Dictionary<string, string>()
            {
                                { "AnswerToFight", _opponentPlayer.ConnectUserId},
                                { "RoomID", string.Empty},
                                { "Answer", "false"}
            };

        // The answer travels as join data; the connection callback is empty, so the joined
        // connection is not kept.
        multiplayer.JoinRoom(serviceRoomId, dictionary, connection => { });
        Room.SetState("list");
    }

    public void InvokeOpponentChanged()
    {
        var handler = OpponentChanged;
        if (handler != null) handler();
    }

    public void InvokeActivated()
    {
        var handler = Activated;
        if (handler != null) handler();
    }

    public void InvokeRobotBuilt()
    {
        var handler = RobotBuilt;
        if (handler != null) handler();
    }

    public void SendAgree()
    {
        Debug.Log("Agree to fight with friend " + OpponentPlayer.ConnectUserId);

        

        var multiplayer = PlayerIONetwork.Instance.Client.Multiplayer;
        var serviceRoomId = _opponentPlayer.ServiceRoomId;
        var dictionary = new Dictionary<string, string>()
            {
                 { "AnswerToFight", _opponentPlayer.ConnectUserId},
                                { "RoomID", string.Empty},
                                { "Answer", "true"}
            };

        multiplayer.JoinRoom(serviceRoomId, dictionary, connection => { });

        ((FriendWaitingState)Room.StateByName("friendagreeandwaiting")).OpponentPlayer = OpponentPlayer;
        // The preceding line copies the opponent into the waiting state before it becomes current;
        // StateByName must return a FriendWaitingState or the cast throws.
        Room.SetState("friendagreeandwaiting");
    }

    public void SendCancel()
    {
        Debug.Log("Send Cancel");

        var multiplayer = PlayerIONetwork.Instance.Client.Multiplayer;
        var serviceRoomId = _opponentPlayer.ServiceRoomId;
        var dictionary = new Dictionary<string, string>()
            {
               { "AnswerToFight", _opponentPlayer.ConnectUserId},
               { "RoomID", string.Empty},
               { "Answer", "false"}
            };

        multiplayer.JoinRoom(serviceRoomId, dictionary, connection => { });

        Debug.Log("Invitation FROM player " + OpponentPlayer.ConnectUserId + " has been cancelled");
        
        // Declining through SendCancel spends energy, unlike the back-button refusal.
        Room.UseEnergy();
        
        Room.SetState("list");
    }

    public void ReceiveCancelMessage(BaseMessage message)
    {
        Debug.Log("Receive cancel");
        Room.SetState("list");
    }

    public void ReceiveRoom(AnswerToFightWithFriendMessage message)
    {
        // Answers from anyone other than the current opponent are only logged and leave the state
        // unchanged.
        if (OpponentPlayer.ConnectUserId == message.PlayerConnectID)
        {
            Debug.Log("friend created fighting room: " + message.RoomID + " :)");
            string FightRoomID = message.RoomID;
            // The fight room id and a cleared connected flag are stored on the network singleton
            // before GoToBattle is called.
            PlayerIONetwork.Instance.FightRoomId = FightRoomID;
            PlayerIONetwork.Instance.FightRoomConnected = false;
            PlayerIONetwork.Instance.GoToBattle();
            
        }
        else
        {
            Debug.Log("Im waiting for another friend to agree or create room.");
        }
    }
}
