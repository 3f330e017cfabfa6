/*
 * Level-room state for a friend battle that has been agreed and is waiting for the fight room. An
 * accepting answer that carries a room id stores that id and starts the battle, and a declining
 * answer returns to "list". The back button sends a refusal to the friend's service room.
 * OpponentPlayer is filled in by FriendInviteSentState before it switches here, and SendCancel
 * reads it.
 */
using System.Collections.Generic;
using Assets.Scripts.Network;

internal class FriendWaitingState : RoomState<LevelRoom>
{
    public FriendWaitingState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }

    public override void ClickOnBackButton()
    {
        SendCancel();
        Room.SetState("list");
    }

    /// <summary>
    /// Read by SendCancel for the service room to join and the connect id to refuse; it has to be
    /// set before the back button is pressed.
    /// </summary>
    public SyncPlayer OpponentPlayer;

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Busy);
    }

    public override void OnExit()
    {

    }

    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type)
        {
            case "pl_answer_to_friend":
                AnswerToFightWithFriendMessage answerToFightMessage = (AnswerToFightWithFriendMessage)message;
                if (answerToFightMessage.Answer)
                {
                    // A non-empty RoomID means the friend has already created the fight room.
                    if (answerToFightMessage.RoomID != string.Empty)
                    {
                        // create fight service room
                        ReceiveCreateFightRoomMessage(answerToFightMessage);
                    }
                    else
                    {
                        CreateFightRoom(answerToFightMessage);
                    }
                }
                else
                {
                    // cancel
                    ReceiveCancel(answerToFightMessage);
                }
                break;
        }
    }
    /// <summary>
    /// Also called from FriendInviteSentState. The room id is stored and FightRoomConnected is
    /// cleared before GoToBattle, so the new room starts out marked as not connected.
    /// </summary>
    public void ReceiveCreateFightRoomMessage(AnswerToFightWithFriendMessage answerMessage)
    {
        UnityEngine.Debug.Log("receive create fight room message: " + answerMessage.PlayerConnectID);
        

        string roomId = answerMessage.RoomID;
        PlayerIONetwork.Instance.FightRoomId = roomId;
        PlayerIONetwork.Instance.FightRoomConnected = false;
        PlayerIONetwork.Instance.GoToBattle();
    }


    public void ReceiveCancel(AnswerToFightWithFriendMessage answerMessage)
    {
        UnityEngine.Debug.Log("Receive cancel");
        Room.SetState("list");
    }

    /// <summary>
    /// Refuses by joining the opponent's service room with Answer "false" and spends energy through
    /// Room.UseEnergy. ClickOnBackButton sets "list" once more after this returns.
    /// </summary>
    public void SendCancel()
    {
        UnityEngine.Debug.Log("Send Cancel");

        PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(OpponentPlayer.ServiceRoomId, new Dictionary<string, string>()
                {
                    {"AnswerToFight",OpponentPlayer.ConnectUserId }, {"RoomID",string.Empty },{"Answer","false" }                    
                },
                        (PlayerIOClient.Connection connection) => { }
                       );

        UnityEngine.Debug.Log("Invitation FROM player " + OpponentPlayer.ConnectUserId + " has been cancelled");
        Room.UseEnergy();
        Room.SetState("list");
    }

    public static void CreateFightRoom(AnswerToFightWithFriendMessage answerMessage)
    {
        UnityEngine.Debug.Log("empty method createFightRoom");
    }


}
