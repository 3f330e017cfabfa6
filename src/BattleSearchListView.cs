using System;
using Assets.Scripts.Network;
using UnityEngine;

/// <summary>
/// The battle search panel's list: one row per player of the level room while its list state is
/// active, or one per friend that the friend list state brings. The centred row is the opponent
/// that the fight button starts a battle with.
/// </summary>
public class BattleSearchListView : MonoBehaviour, IEventListener
{
    public UIGrid Grid;
    public GameObject Prefab;

    private SyncPlayer _opponent;

    private static LevelRoom Room
    {
        get { return PlayerIONetwork.Instance.LevelRoom; }
    }

    /// <summary>
    /// The rows are brought up to date when the panel is shown again, as the list state may have
    /// been entered while it was hidden.
    /// </summary>
    private void OnEnable()
    {
        AddEventHandlers();
        OnPlayersChanged(null);
    }

    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("levelroomListStateActivated", OnPlayersChanged);
        EventDispatcher.Instance.AddEventHandler("levelRoomPlayerList", OnPlayersChanged);
        EventDispatcher.Instance.AddEventHandler("playerRoomPlayerAdded", OnPlayersChanged);
        EventDispatcher.Instance.AddEventHandler("playerRoomPlayerRemoved", OnPlayersChanged);
        EventDispatcher.Instance.AddEventHandler("levelroomListStateDeactivated", OnListDeactivated);
        EventDispatcher.Instance.AddEventHandler("battleFriendList", OnFriendList);
        EventDispatcher.Instance.AddEventHandler("userNameResponse", OnUserNameResponse);
        EventDispatcher.Instance.AddEventHandler("showSelectedPlayerInfo", OnSelectedPlayer);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("levelroomListStateActivated", OnPlayersChanged);
        EventDispatcher.Instance.RemoveEventHandler("levelRoomPlayerList", OnPlayersChanged);
        EventDispatcher.Instance.RemoveEventHandler("playerRoomPlayerAdded", OnPlayersChanged);
        EventDispatcher.Instance.RemoveEventHandler("playerRoomPlayerRemoved", OnPlayersChanged);
        EventDispatcher.Instance.RemoveEventHandler("levelroomListStateDeactivated", OnListDeactivated);
        EventDispatcher.Instance.RemoveEventHandler("battleFriendList", OnFriendList);
        EventDispatcher.Instance.RemoveEventHandler("userNameResponse", OnUserNameResponse);
        EventDispatcher.Instance.RemoveEventHandler("showSelectedPlayerInfo", OnSelectedPlayer);
    }

    // Players tab
    public void OnPlayersClicked()
    {
        Room.SetState("list");
    }

    // Friends tab
    public void OnFriendsClicked()
    {
        Room.SetState("friendlist");
    }

    /// <summary>
    /// A friend is called; a bot is fought at once; "Best match" searches the matching room; any
    /// other player is invited.
    /// </summary>
    public void OnFightClicked()
    {
        var friendList = Room.CurrentState as FriendListState;
        if (friendList != null)
        {
            friendList.SendInvitePlayer(_opponent.ConnectUserId);
        }
        else if (_opponent.ConnectUserId.StartsWith("simplebot1"))
        {
            Room.Opponent = _opponent;
            Room.SetState("preparingToFightWithBot");
        }
        else if (_opponent.ConnectUserId == "randomUserID")
        {
            Room.SetState("busy");
            PlayerIONetwork.Instance.CreateAndJoinMatchingRoom();
        }
        else
        {
            ((ListRoomState)Room.CurrentState).SendInvitePlayer(_opponent.ConnectUserId);
        }
    }

    private void OnPlayersChanged(EventArgs args)
    {
        // The rows follow the room only while its list state is active.
        if (!(Room.CurrentState is ListRoomState))
        {
            return;
        }
        ScrollListClearList();
        foreach (SyncPlayer player in Room.Players)
        {
            AddItem(player);
        }
    }

    private void OnListDeactivated(EventArgs args)
    {
        ScrollListClearList();
    }

    private void OnFriendList(EventArgs args)
    {
        ScrollListClearList();
        foreach (FriendRecord friend in (args as SocialHubFriendsListEventArgs).Friends)
        {
            AddItem(new SyncPlayer(friend.ConnectUserId));
            PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new UserNameRequestMessage(friend.ConnectUserId));
        }
    }

    // A friend's row shows the name that the service room answers.
    private void OnUserNameResponse(EventArgs args)
    {
        var nameArgs = args as UserNameResponseEventArgs;
        foreach (BattleSearchItem item in Grid.GetComponentsInChildren<BattleSearchItem>())
        {
            if (item.Player.ConnectUserId == nameArgs.ConnectUserId)
            {
                item.Player.UserName = nameArgs.UserName;
                item.Init(item.Player);
            }
        }
    }

    private void OnSelectedPlayer(EventArgs args)
    {
        _opponent = (args as BattleSearchItemEventArgs).Item.Player;
    }

    private void ScrollListClearList()
    {
        for (int i = Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Grid.transform.GetChild(i).gameObject);
        }
    }

    private void AddItem(SyncPlayer player)
    {
        GameObject newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
        newItem.name = player.ConnectUserId;
        newItem.GetComponent<BattleSearchItem>().Init(player);
        Grid.repositionNow = true;
    }
}
