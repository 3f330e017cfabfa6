/*
 * Responds to a ShowUserMessage event by marking the chosen message as opened. It does this both
 * in the list row and in the stored Messages array, and it keeps the row for a later delete.
 * Deleting goes through the row's own deleteUserMessages event, which MessagesListView handles by
 * removing the row and the stored entry, and then hides the pop-up. Handlers are subscribed from
 * Start until OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfoHubPopupButtonHandler : MonoBehaviour, IEventListener
{
    #region CONSTANTS

    // MState icons

    private static Dictionary<MessagesType, string> _icons = new Dictionary<MessagesType, string>
    {
		{ MessagesType.Contract,    "icon-contract" },
        { MessagesType.Level,  		"icon-lvl-up" },
        { MessagesType.Lose, 	    "icon-lose" },
        { MessagesType.Offer, 		"icon-sale" },
        { MessagesType.Win,    		"icon-win" }
    };

    private static Dictionary<MessagesType, Color> _color = new Dictionary<MessagesType, Color>
    {
        { MessagesType.Contract,    new Color32(213, 154, 244, 255) },
        { MessagesType.Level,  		new Color32(251, 221, 022, 255) },
        { MessagesType.Lose, 	    new Color32(247, 148, 030, 255) },
        { MessagesType.Offer, 		new Color32(251, 221, 022, 255) },
        { MessagesType.Win,    		new Color32(141, 198, 062, 255) }
    };

    // Pop-up titles
    private static Dictionary<MessagesType, string> _title = new Dictionary<MessagesType, string>
    {
        { MessagesType.Contract,	"contract" },
        { MessagesType.Level,       "level up" },
        { MessagesType.Lose, 	    "lose" },
        { MessagesType.Offer, 	    "special offer" },
        { MessagesType.Win,         "win" }
    };

    #endregion CONSTANTS
    #region MEMBERS

    public GameObject Popup;        // The Pop-up
    public UIMultiSprite Preview;   // Message preview (face book icon, head icon, etc.)
    public UILabel Title;           // Message title
    public UILabel Name;            // Message from 
    public UILabel Text;            // Message text

    /// <summary>
    /// The message row last shown, kept for DeleteUserMessage; it is null until the first
    /// ShowUserMessage.
    /// </summary>
    private MessagesListItem _messagesItem;

    #endregion MEMBERS
    #region IEventListener

    // Add event handlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("ShowUserMessage", ShowUserMessage);
    }

    // Remove event handlers
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("ShowUserMessage", ShowUserMessage);
    }
    #endregion IEventListener

    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    #region Handlers

    // Mark message as opened (After receiving the event)
    private void ShowUserMessage(EventArgs args)
    {
        // The cast expects UserMessagesEventArgs, which MessagesListItem.OpenMessage sends.
        MessagesListItem item = (args as UserMessagesEventArgs).Item;
        _messagesItem = item;

        // Hides the row's unread marker at once, before the database write finishes.
        item.IsOpenMessage(true);

        // Change message is open
        ChangeUserMessage isOpen = new ChangeUserMessage(item.IndexMessage);
        // Writes Opened to the stored entry at IndexMessage. MessagesListView lowers that index
        // after earlier deletions, so it still names the same stored message.
        isOpen.IsOpenUserMessage();
    }

    // Hide Pop-up
    private void HideUserMessage()
    {
        Popup.SetActive(false);
    }


    // Delete message (Event Handler)
    private void DeleteUserMessage()
    {
        // Dispatches deleteUserMessages for the row, and MessagesListView removes it from the grid
        // and the database. A message must have been shown first.
        _messagesItem.OnDeleteMessage();
        HideUserMessage();
    }
    #endregion Handlers
}
