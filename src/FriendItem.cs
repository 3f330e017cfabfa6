/*
 * Represents one entry in a friends list and sends the player's answers about it to the server.
 * The display name is fetched lazily: Update sends a single "userNameRequest" once the name label
 * becomes visible, and OnUserNameResponse fills it in only when the response carries this row's
 * ConnectUserId. Accept and reject send a ChangeRelationAnswerMessage for RelationKey and then ask
 * for the row to be removed; fight asks for the friend's room and switches to the waiting panel.
 */
using System;
using UnityEngine;

public class FriendItem : MonoBehaviour, IEventListener
{
    public UILabel Caption;
    public UILabel CaptionValue;
    public UILabel Description;

    public ProfileImage PlayerImage;

    public string ConnectUserId;
    public string RelationKey;
    public MessagesType MessageType;

    private bool _usernameLoaded;

    void Start()
    {
        AddEventHandlers();
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void Init(string connectUserId, string description, MessagesType messageType, string relationKey)
    {
        ConnectUserId = connectUserId;
        // Clears any previous name; _usernameLoaded is not reset here, so a reused row does not
        // request a name again.
        CaptionValue.text = string.Empty;
        MessageType = messageType;
        RelationKey = relationKey;
        PlayerImage.Init(connectUserId);
    }

    void Update()
    {
        if (!_usernameLoaded && CaptionValue.isVisible)
        {
            // The flag is set before dispatching so the request goes out at most once, even if the
            // label stays visible on later frames.
            _usernameLoaded = true;
            var args = new UserNameRequestEventArgs(ConnectUserId);
            EventDispatcher.Instance.Dispatch("userNameRequest", args);
        }
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("userNameResponse", OnUserNameResponse);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("userNameResponse", OnUserNameResponse);
    }

    public void OnUserNameResponse(EventArgs args)
    {
        var nameArgs = args as UserNameResponseEventArgs;
        // Every row receives every response, so the id comparison keeps each row to its own name.
        if (nameArgs.ConnectUserId.Equals(ConnectUserId)) CaptionValue.text = nameArgs.UserName;
    }

    void OpenMessage()
    {
        EventDispatcher.Instance.Dispatch("showFriendsMessage", new FriendItemEventArgs(this));
    }

    public void OnAcceptClicked()
    {
        // Agree is set to true only here; OnRejectClicked sends the same message without setting
        // it.
        var message = new ChangeRelationAnswerMessage
        {
            RelationKey = this.RelationKey,
            Agree = true
        };

        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);

        EventDispatcher.Instance.Dispatch("deleteFriendItem", new FriendItemEventArgs(this));
    }

    public void OnRejectClicked()
    {
        var message = new ChangeRelationAnswerMessage
        {
            RelationKey = this.RelationKey
        };

        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);

        EventDispatcher.Instance.Dispatch("deleteFriendItem", new FriendItemEventArgs(this));
    }

    public void OnFightClicked()
    {
        var message = new AskFriendRoomIDMessage();
        message.TargetPlayerID = ConnectUserId;
        message.TargetPlayerStatus = 0;
        message.RoomID = string.Empty;

        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);
        GoogleAnalytics.SendEvent("Friend", "Call", string.Empty, 0L);

        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingFriendPanel"));
    }
}
