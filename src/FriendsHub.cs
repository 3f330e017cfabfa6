using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends list panel: asks the server for the list on enable and rebuilds the grid each time a
/// reply arrives.
/// </summary>
public class FriendsHub : MonoBehaviour, IEventListener
{
    #region CONSTANTS

    // Scroll Panel position
    private const float SCROLL_POSITION_Y = 128.0f;
    /// <summary>
    /// Used with SCROLL_POSITION_Y to reset the clip range after the panel is moved back to the
    /// top.
    /// </summary>
    private const float SCROLL_CLIPPING_Y = -180.0f;

    #endregion CONSTANTS
    #region MEMBERS

    public UIGrid Grid; // Grid for list
    public UIPanelNG ScrollList; // UI iScroll list
    public UIDraggablePanel DraggablePanel; // For reposition
    public GameObject Text; // Text if list count == 0
    public GameObject FilterFriendsButton; // Buttons for filtering list
    public GameObject ConfirmationPrefab, InvitationPrefab, OnlinePrefab, OfflinePrefab;
    public FriendsHubPopupButtonHandler InfoHubPopup; // Popup
    public FacebookLoggingIn FacebookLI; // Facebook login
    /// <summary>
    /// Filled in Start, so prefab lookups made before Start return null.
    /// </summary>
    public Dictionary<FriendStatus, GameObject> _prefabs = new Dictionary<FriendStatus, GameObject>();
    private int _currentFilter; // Current filter

    #endregion MEMBERS
    #region MONOBEHAVIOUR

    private void Start()
    {
        _prefabs[FriendStatus.Confirmation] = ConfirmationPrefab;
        _prefabs[FriendStatus.InviteFrom] = InvitationPrefab;
        _prefabs[FriendStatus.Online] = OnlinePrefab;
        _prefabs[FriendStatus.Offline] = OfflinePrefab;
        _currentFilter = (int)Filter.All;
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Registers the message action and the handlers before sending the request, so the reply
    /// cannot arrive with nothing listening.
    /// </summary>
    private void OnEnable()
    {
        // The service room messenger must exist by the time this runs; OnEnable can run before
        // Start.
        Messenger messenger = PlayerIONetwork.Instance.ServiceRoomMessenger;
        messenger.AddMessageType(new FriendListMessageAction());

        // Add event handlers
        AddEventHandlers();

        SendFriendRequest();
        
        // This handler is removed in OnDisable, so turning the panel off and on again does not add
        // it twice.
        EventDispatcher.Instance.AddEventHandler("filterOnClick", OnFilterClick);
    }

    private void OnDisable()
    {
        // Remove message type
        Messenger messenger = PlayerIONetwork.Instance.ServiceRoomMessenger;
        // Removed by type name, so this string must stay equal to FriendListMessageAction.Type.
        messenger.RemoveMessageType("pl_friend_list");

        EventDispatcher.Instance.RemoveEventHandler("filterOnClick", OnFilterClick);

        RemoveEventHandlers();
    }

    #endregion MONOBEHAVIOUR
    #region METHODS

    // Clear list method
    public void ScrollListClearList()
    {
        // Destoy all child item
        for (int i = Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Goes from the last child to the first so removals do not shift the indexes still to
            // visit.
            DestroyObject(Grid.transform.GetChild(i).gameObject);
        }
    }

    // Add new item to list (Coroutine)
    public IEnumerator AddItem(FriendRecord friend)
    {
        // Null when the status has no prefab; AddChild is then handed a null prefab.
        GameObject prefab = GetPrefabByFriendStatus(friend.Status);
        // Create new item from prefab and add to list
        GameObject newitem = NGUITools.AddChild(Grid.gameObject, prefab);

        // Init item with message data
        FriendItem friendItem = newitem.GetComponent<FriendItem>();
        MessagesType messageType = FilterForMessageType.GetMessagesTypeFromFriendStatus(friend.Status);
        if (friendItem != null)
        {
            // ConnectUserId is passed for both of the first two arguments.
            friendItem.Init(friend.ConnectUserId, friend.ConnectUserId, messageType, friend.RelationKey);
        }

        ProfileImage profileImage = newitem.GetComponent<ProfileImage>();
        if (profileImage != null)
        {
            profileImage.Init(friend.ConnectUserId); 
        }

        yield return new WaitForEndOfFrame();
    }

    // Click on "Invite new friend" button
    private void OnInviteNewFriend()
    {
        if (FB.IsLoggedIn)
        {
            // Show popup
            EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.InviteFriensPopup));
        }
        else
        {
            // Login
            FacebookLI.OnLoginClicked();
        }
    }

    // Receive list from server
    private void OnNewFriendList(EventArgs args)
    {
        SocialHubFriendsListEventArgs list = args as SocialHubFriendsListEventArgs;

        ScrollListClearList();

        // Set any friends text
        Text.SetActive(list.Friends.Count == 0);

        AddItemsBasedOnFilter(list.Friends, _currentFilter);
        Grid.repositionNow = true;
    }

    /// <summary>
    /// Adds the groups in the order Request, Online, Invites, then the rows without a tab, so they
    /// appear in that order in the grid.
    /// </summary>
    private void AddAllItems(List<FriendRecord> friends)
    {
        AddItemsWithFilter(friends, (int)Filter.Request);
        AddItemsWithFilter(friends, (int)Filter.Online);
        AddItemsWithFilter(friends, (int)Filter.Invites);
        AddItemsWithFilter(friends, (int)Filter.All);
    }

    // Add items (Filter)
    private void AddItemsWithFilter(List<FriendRecord> friends, int filter)
    {
        foreach (FriendRecord friend in friends)
        {
            // Status maps to a message type and then to a filter; Confirmation maps to Filter.All,
            // so only All adds these records.
            Filter itemFilter = FilterForMessageType.GetFilterFromFriendStatus(friend.Status);
            if ((int)itemFilter == filter)
            {
                StartCoroutine(AddItem(friend));
            }
        }
    }

    private void AddItemsBasedOnFilter(List<FriendRecord> friends, int filter)
    {
        // Any other filter value adds nothing.
        switch ((Filter)filter)
        {
            case Filter.All:
                AddAllItems(friends);
                break;
            case Filter.Online:
            case Filter.Request:
            case Filter.Invites:
                AddItemsWithFilter(friends, filter);
                break;
        }
    }

    // Returns a prefab by its status
    private GameObject GetPrefabByFriendStatus(FriendStatus status)
    {
        if (_prefabs.ContainsKey(status))
        {
            return _prefabs[status];
        }
        return null;
    }

    private void SendFriendRequest()
    {
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new FriendListMessage());
    }

    #endregion METHODS
    #region EVENT HANDLERS

    // Click on filter Button event handler
    private void OnFilterClick(EventArgs args)
    {
        // Change the position of ScrollPanel
        Vector3 pos = ScrollList.transform.localPosition;
        ScrollList.transform.localPosition = new Vector3(pos.x, SCROLL_POSITION_Y, pos.z);

        // Change the ScrollBar
        Vector4 clipping = ScrollList.clipRange;
        ScrollList.clipRange = new Vector4(clipping.x, SCROLL_CLIPPING_Y, clipping.z, clipping.w);

        FilterEventArgs filter = args as FilterEventArgs;
        // Saved first so that OnNewFriendList applies the new filter to the reply.
        _currentFilter = (int)filter.Item.FilterItem;
        SendFriendRequest();
    }

    #endregion EVENT HANDLERS
    #region IEventListener Members

    // Add event handlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("socialHubFriendsList", OnNewFriendList);

        EventDispatcher.Instance.AddEventHandler("userNameRequest", OnUserNameRequest);

        EventDispatcher.Instance.AddEventHandler("deleteFriendItem", OnDeleteFriendItem);
    }

    // Remove event handlers
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("socialHubFriendsList", OnNewFriendList);

        EventDispatcher.Instance.RemoveEventHandler("userNameRequest", OnUserNameRequest);

        EventDispatcher.Instance.RemoveEventHandler("deleteFriendItem", OnDeleteFriendItem);
    }

    #endregion IEventListener Members

    public void OnUserNameRequest(EventArgs args)
    {
        UserNameRequestEventArgs eArgs = args as UserNameRequestEventArgs;
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new UserNameRequestMessage(eArgs.ConnectUserId));
    }

    /// <summary>
    /// Removes only the first row whose ConnectUserId matches; the server is not contacted here.
    /// </summary>
    private void OnDeleteFriendItem(EventArgs args)
    {
        FriendItem friendItem = (args as FriendItemEventArgs).FriendItem;

        // Search friendItems for delete
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Transform child = Grid.transform.GetChild(i);
            FriendItem item = child.GetComponent<FriendItem>();

            // Delete item or status change

            if (item != null && item.ConnectUserId.Equals(friendItem.ConnectUserId))
            {
                // NGUITools.Destroy takes the row out of the grid at once, so repositionNow
                // closes the gap it leaves.
                NGUITools.Destroy(item.gameObject);
                break;
            }
        }
        // Reposition Grid
        Grid.repositionNow = true;
    }
}
