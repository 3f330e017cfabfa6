/*
 * Fills and drives the friend pop-up. A showFriendsMessage event copies the clicked FriendItem's
 * caption and description into the labels. It also picks the icon, title, colour, button text and
 * action event id from static tables keyed by the item's message type, and keeps the item and
 * event id for the buttons. The action button re-dispatches the stored event id, and
 * invitePopupAction is answered here by accepting the relation. Deleting or accepting sends a
 * relation message to the service room, dispatches deleteFriendItem so FriendsHub drops the row,
 * and hides the pop-up.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Friends hub popup button handler.
/// </summary>
public class FriendsHubPopupButtonHandler : MonoBehaviour, IEventListener
{
    #region CONSTANTS

    // MState icons
    private static Dictionary<MessagesType, string> _icons = new Dictionary<MessagesType, string>
    {
		{ MessagesType.Confirmed, "icon-accept" },
        { MessagesType.Invite,    "icon-invite" },
        { MessagesType.Offline,   "icon-offline" },
        { MessagesType.Online,    "icon-online" }
    };

    /// <summary>
    /// Title colours for the same four types as the icon table. ShowFriendPopup indexes every
    /// table, so a type missing from any one of them throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<MessagesType, Color> _color = new Dictionary<MessagesType, Color>
    {
        { MessagesType.Confirmed, new Color32(251, 221, 022, 255) },
        { MessagesType.Invite,    new Color32(213, 154, 244, 255) },
        { MessagesType.Offline,   new Color32(247, 148, 030, 255) },
        { MessagesType.Online,    new Color32(141, 198, 062, 255) }
    };

    // Pop-up titles
    private static Dictionary<MessagesType, string> _title = new Dictionary<MessagesType, string>
    {
        { MessagesType.Confirmed, "Confirmed" },
        { MessagesType.Invite,    "Invite" },
        { MessagesType.Offline,   "Offline" },
        { MessagesType.Online,    "Online" }
    };

    // Action Event Ids
    private static Dictionary<MessagesType, string> _eventIds = new Dictionary<MessagesType, string>
    {
        {MessagesType.Confirmed, "confirmPopupAction"},
        {MessagesType.Invite, "invitePopupAction"},
        {MessagesType.Offline, "offlinePopupAction"},
        {MessagesType.Online, "onlinePopupAction"}
    };

    /// <summary>
    /// Only Invite gets Accept, matching invitePopupAction, the one action event this class handles
    /// itself.
    /// </summary>
    private static Dictionary<MessagesType, string> _actionButtonNames = new Dictionary<MessagesType, string>
    {
        { MessagesType.Confirmed, "More" },
        { MessagesType.Invite,    "Accept" },
        { MessagesType.Offline,   "More" },
        { MessagesType.Online,    "More" }
    };

    #endregion CONSTANTS
    #region MEMBERS

    public GameObject Popup;        // The Pop-up
    public UIMultiSprite Preview;   // Message preview (face book icon, head icon, etc.)
    public UILabel Title;           // Message title
    public UILabel Name;            // Message from 
    public UILabel Text;            // Message text
    public UILabel ActionButton;    // Button Name

    /// <summary>
    /// Set by each ShowFriendPopup and read by the button handlers, so they act on the friend shown
    /// last; it is null before the first show.
    /// </summary>
    private FriendItem _friendItem;
    /// <summary>
    /// Event id the action button dispatches. For example, Invite maps to invitePopupAction and so
    /// reaches OnAcceptInvitation.
    /// </summary>
    private string _actionEventId;

    #endregion MEMBERS
    #region IEventListener

    // Add event handlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("showFriendsMessage", ShowFriendPopup);
        EventDispatcher.Instance.AddEventHandler("invitePopupAction", OnAcceptInvitation);
    }

    // Remove event handlers
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("showFriendsMessage", ShowFriendPopup);
        EventDispatcher.Instance.RemoveEventHandler("invitePopupAction", OnAcceptInvitation);
    }
    #endregion IEventListener

    /// <summary>
    /// Subscribes in Start and unsubscribes only in OnDestroy, so the handlers stay registered
    /// while the object is disabled.
    /// </summary>
    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    #region Handlers

    // Show Pop-up (Event Handler)
    private void ShowFriendPopup(EventArgs args)
    {
        FriendItem friendItem = (args as FriendItemEventArgs).FriendItem;

        // Setup profile image
        ProfileImage profile = Popup.GetComponent<ProfileImage>();
        // Hands the friend's connect id to the pop-up's ProfileImage and hides its avatar; this is
        // skipped when the pop-up has no ProfileImage.
        if (profile != null)
        {
            profile.Avatar.gameObject.SetActive(false);
            profile.ConnectUserId = friendItem.ConnectUserId;
        }

        // Set technicals
        Preview.spriteName = _icons[friendItem.MessageType];
        // The message type must be Confirmed, Invite, Offline or Online, or these lookups throw
        // KeyNotFoundException.
        Title.text = _title[friendItem.MessageType];
        Title.color = _color[friendItem.MessageType];

        // Set data
        Name.text = friendItem.CaptionValue.text;
        Text.text = friendItem.Description.text;

        // Set ActionButton
        _friendItem = friendItem;
        ActionButton.text = _actionButtonNames[friendItem.MessageType];
        // Remembered so the next OnActionButtonClick dispatches the event that fits this friend's
        // type.
        _actionEventId = _eventIds[friendItem.MessageType];

        Popup.SetActive(true);
    }

    // Hide Pop-up
    private void HideFriendPopup()
    {
        Popup.SetActive(false);
    }

    #endregion Handlers
    #region Button Handlers

    // Delete Friend
    private void DeleteFriend()
    {
        // The relation change is sent without waiting for a reply; the row is removed and the
        // pop-up hidden straight after.
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new ChangeRelationMessage
        {
            FriendConnectID = _friendItem.ConnectUserId,
            RelationAction = 1
        });

        // FriendsHub handles this event by destroying the first grid row with the same
        // ConnectUserId and repositioning the grid.
        EventDispatcher.Instance.Dispatch("deleteFriendItem", new FriendItemEventArgs(_friendItem));
        HideFriendPopup();
    }

    private void OnActionButtonClick()
    {
        EventDispatcher.Instance.Dispatch(_actionEventId, new FriendItemEventArgs(_friendItem));
    }

    private void SendFriendRequest()
    {
        // Asks the server for the friend list again. The reply arrives as pl_friend_list and is
        // handled by FriendListMessageAction while FriendsHub has it registered.
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new FriendListMessage());
    }
    #endregion Button Handlers

    // Accept invite
    private void OnAcceptInvitation(EventArgs args)
    {

        // Uses the item carried by the event rather than _friendItem, so a dispatch from elsewhere
        // accepts the item it names.
        FriendItem friendItem = (args as FriendItemEventArgs).FriendItem;
        ChangeRelationAnswerMessage msg = new ChangeRelationAnswerMessage
        {
            RelationKey = friendItem.RelationKey,
            Agree = true
        };
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(msg);
        EventDispatcher.Instance.Dispatch("deleteFriendItem", new FriendItemEventArgs(friendItem));
        HideFriendPopup();
    }

    private void FacebookCallFriend()
    {
        // Runs only with a Facebook login and a non-empty access token; otherwise nothing happens.
        if (FB.IsLoggedIn && !string.IsNullOrEmpty(FB.AccessToken))
        {
            PlayerIONetwork.Instance.Client.BigDB.Load("PlayerObjects",
                    _friendItem.ConnectUserId,
                    OnSuccesCallback,
                    OnErrorCallback);
        }
    }

    private void OnSuccesCallback(DatabaseObject dbObject)
    {
        if (dbObject == null)
            return;

        // A missing FacebookId reads as empty, and an empty id stops the request, so friends
        // without a linked account get no invitation.
        string facebookId = dbObject.GetString("FacebookId", string.Empty);

        if (facebookId.Equals(string.Empty))
            return;

        // Sends one app request addressed only to that Facebook id, with no callback.
        FB.AppRequest(
            "I wait you in " + FacebookStrings.AppName + ".",
            new string[] { facebookId },                        // receiver_list
            string.Empty,                                       // filters
            null,                                               // exclude_ids
            null,                                               // max_recipient
            string.Empty,                                       // data
            "Play " + FacebookStrings.AppName + " with me",     // title
            null                                                // callback
        );
    }

    private void OnErrorCallback(PlayerIOError error)
    {

    }

    private void CheckIfItIsFriend(string facebookFriendId)
    {
    }

    private void FBAPICallback(string response)
    {
    }
}
