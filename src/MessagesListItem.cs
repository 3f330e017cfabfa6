using System;
using UnityEngine;

// ----------------------------------------------------------
// MessagesListItem class
// ----------------------------------------------------------

public class MessagesListItem : MonoBehaviour
{
    #region MEMBERS

    public UILabel Name; // Name
    public UILabel Text; // Text
    public UISprite IsOpen; // Eye

    private MessagesType _messageType; // Type of message

    private bool _isOpen; // If true - Hide eye

    private Filter _filter; // Filter

    /// <summary>
    /// Position in the stored Messages array; the list view moves it down when an earlier message
    /// is deleted.
    /// </summary>
    private int _indexMessage; // Index in database

    #endregion MEMBERS
    #region PROPERTIES

    public Filter FilterItem
    {
        get
        {
            return _filter;
        }
    }

    public int IndexMessage
    {
        get
        {
            return _indexMessage;
        }
        set
        {
            _indexMessage = value;
        }
    }

    public MessagesType MessageType
    {
        get
        {
            return _messageType;
        }
    }

    #endregion PROPERTIES
    #region MONOBEHAVIOUR

    // Initialization of the element through the index
    public void Init(string name, string text, int type, bool isOpen, int index)
    {
        Name.text = name;
        Text.text = text;

        _messageType = (MessagesType)type;
        _filter = FilterForMessageType.GetFilterForMessagesType((MessagesType)type);

        IsOpenMessage(isOpen);
        _indexMessage = index;
    }

    #endregion MONOBEHAVIOUR
    #region HANDLE METHODS

    // Delete message from panel and database
    public void OnDeleteMessage()
    {
        // Bell event
        EventDispatcher.Instance.Dispatch("deleteUserMessages", new UserMessagesEventArgs(this));
    }

    // Hide bell if message are open
    public void IsOpenMessage(bool isOpen)
    {
        _isOpen = isOpen;
        // The icon is shown only while the message is unread.
        IsOpen.gameObject.SetActive(!isOpen);
    }

    // Open message if you press
    private void OpenMessage()
    {
        // Bell event
        EventDispatcher.Instance.Dispatch("ShowUserMessage", new UserMessagesEventArgs(this));
    }

    #endregion HANDLE METHODS
}
