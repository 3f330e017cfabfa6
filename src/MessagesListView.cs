using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using Assets.Scripts.Network;
using UnityEngine;

// ----------------------------------------------------------
// MessagesListView class
// ----------------------------------------------------------

public class MessagesListView : MonoBehaviour, IEventListener
{
    #region MEMBERS

    private float _scrollPositionY = 128.0f; // Scroll vertical position
    private float _ScrollClippingY = -180.0f; // Scroll vertical clipping position

    /// <summary>
    /// Indexed by the stored Type value, so every type that is stored needs an entry at that
    /// position.
    /// </summary>
    public List<GameObject> Prefab; // Prefab for create item

    public UIGrid Grid; // Grid for scroll list
    public UIPanelNG ScrollList; // List
    public UIPanelNG ScrollBar; // ScrollBar

    public GameObject ScaleObject; // List scale object

    #endregion MEMBERS
    #region IEventListener Members

    // Add event handlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("filterOnClick", ChangeListView);
        EventDispatcher.Instance.AddEventHandler("deleteUserMessages", DeleteUserMessages);
    }

    // Remove event handlers
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("filterOnClick", ChangeListView);
        EventDispatcher.Instance.RemoveEventHandler("deleteUserMessages", DeleteUserMessages);
    }

    #endregion IEventListener Members

    #region MONOBEHAVIOUR

    private void Start()
    {
        // Add event handlers
        AddEventHandlers();

        // Scale the panel
        ScaleScrollList();
    }

    private void OnDestroy()
    {
        // Remove event handlers
        RemoveEventHandlers();
    }

    private void ScaleScrollList()
    {

    }

    /// <summary>
    /// Runs on every enable; the reply clears the rows and rebuilds them.
    /// </summary>
    private void OnEnable()
    {
        // Load messages from DB
        SyncPlayer player = PlayerIONetwork.Instance.Player;
        PlayerIONetwork.Instance.Client.BigDB.LoadSingle(
            "UserMessages",
            "UserId",
            new object[] { player.ConnectUserId },
            OnSucces);
    }

    #endregion MONOBEHAVIOUR
    #region METHODS

    // Create items with coroutine
    private void OnSucces(DatabaseObject result)
    {
        if (result == null)
        {
            Debug.Log("There aren't any messages");
        }
        else
        {
            // Delete all items
            DeleteItems();

            // Each row keeps its array position i, which the mark-read and delete classes use
            // later.
            DatabaseArray dbArray = result.GetArray("Messages");
            // Show all messages
            for (int i = 0; i < dbArray.Count; i++)
            {
                DatabaseObject message = dbArray[i] as DatabaseObject;
                StartCoroutine(AddItem(message, i));
            }
        }
    }

    // Add item (Coorutine)
    private IEnumerator AddItem(DatabaseObject message, int index)
    {
        int type = message.GetInt("Type");

        // Create new item from prefab and add to list
        GameObject newItem = NGUITools.AddChild(Grid.gameObject, Prefab[type]);

        // Init item with message data
        MessagesListItem messageItem = newItem.GetComponent<MessagesListItem>();
        messageItem.Init(message.GetString("Name"),
                            message.GetString("Text"),
                            type,
                            message.GetBool("Opened"),
                            index);

        yield return new WaitForEndOfFrame();
        // Repositions one frame after each row is added so the grid lays out the new rows.
        Grid.Reposition();
    }

    // Delete item (Coorutine)
    private IEnumerator DeleteItem(GameObject item)
    {
        // Repositions one frame later, once the destroyed row has left the grid.
        NGUITools.Destroy(item);

        yield return new WaitForEndOfFrame();
        Grid.Reposition();
    }

    #endregion METHODS
    #region EVENT HANDLERS

    // Changing the view list
    private void ChangeListView(EventArgs args)
    {
        // Change the position of ScrollPanel
        Vector3 pos = ScrollList.transform.localPosition;
        ScrollList.transform.localPosition = new Vector3(pos.x, _scrollPositionY, pos.z);

        // Change the ScrollBar
        Vector4 clipping = ScrollList.clipRange;
        ScrollList.clipRange = new Vector4(clipping.x, _ScrollClippingY, clipping.z, clipping.w);

        Filter filter = (args as FilterEventArgs).Item.FilterItem;
        // true also finds rows that are inactive, so rows hidden by an earlier filter can show
        // again.
        foreach (MessagesListItem m in Grid.transform.GetComponentsInChildren<MessagesListItem>(true))
        {
            StartCoroutine(ActiveOrPassiveItem(m.FilterItem == filter, m.gameObject, filter));
        }
    }

    // Active or passive the item if show type and filter type = true
    private IEnumerator ActiveOrPassiveItem(bool active, GameObject item, Filter filter)
    {
        // All shows every row whatever its own filter is.
        if (filter == Filter.All)
        {
            item.SetActive(true);
        }
        else
        {
            item.SetActive(active);
        }
        yield return new WaitForEndOfFrame();
        Grid.Reposition();
    }

    // Delete Users's messages
    private void DeleteUserMessages(EventArgs args)
    {
        // Null args means delete all, sent by DeleteAllMessages.
        if (args == null)
        {
            // Finds only active rows, so rows hidden by a filter keep their messages in the
            // database.
            MessagesListItem[] messageItems = Grid.GetComponentsInChildren<MessagesListItem>();
            List<int> indexes = new List<int>();
            // Delete item and message in database
            int i = 0;
            foreach (MessagesListItem item in messageItems)
            {
                indexes.Add(item.IndexMessage);
                StartCoroutine(DeleteItem(item.gameObject));
                ++i;
                Debug.Log(item.IndexMessage);
            }

            // All indexes are sent in one request, which removes them from the highest to the
            // lowest.
            DeleteUserMessagesDB delMessages = new DeleteUserMessagesDB(indexes);
            delMessages.DeleteMessage();
            FollowDeletedIndexes(indexes);
        }
        else
        {
            MessagesListItem eItem = (args as UserMessagesEventArgs).Item;
            StartCoroutine(DeleteItem(eItem.gameObject));

            // Deletes by the stored index; the later rows then move down as the database entries do.
            DeleteUserMessagesDB delMessages = new DeleteUserMessagesDB(eItem.IndexMessage);
            Debug.Log(eItem.IndexMessage);
            delMessages.DeleteMessage();
            FollowDeletedIndexes(new List<int> { eItem.IndexMessage });
        }
    }

    // Each row's index moves down by the deleted messages stored before it
    private void FollowDeletedIndexes(List<int> deleted)
    {
        foreach (MessagesListItem m in Grid.GetComponentsInChildren<MessagesListItem>(true))
        {
            m.IndexMessage -= deleted.FindAll(i => i < m.IndexMessage).Count;
        }
    }

    private void DeleteAllMessages()
    {
        EventDispatcher.Instance.Dispatch("deleteUserMessages", null);
    }

    // Delete all items
    private void DeleteItems()
    {
        Transform trans = Grid.transform;
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
    }
    #endregion EVENT HANDLERS
}
