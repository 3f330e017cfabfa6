/*
 * Removes stored user messages, either one entry or several. Each constructor records which
 * positions to drop, and DeleteMessage loads the player's UserMessages record by UserId. The load
 * callback then removes those positions from its Messages array and saves the record once.
 */
using System;
using PlayerIOClient;
using Assets.Scripts.Network;
using System.Collections.Generic;

/// <summary>
/// Delete user messages.
/// </summary>
public class DeleteUserMessagesDB
{
    private int _index;
    private List<int> _indexes;

    public DeleteUserMessagesDB(int index)
    {
        _index = index;
    }

    public DeleteUserMessagesDB(List<int> indexes)
    {
        // Sorting and then reversing changes the caller's own list to run from highest to lowest.
        // Each RemoveAt then leaves the positions still to remove unchanged. For example, {1, 3}
        // removes 3 first and then 1.
        indexes.Sort();
        indexes.Reverse();
        _indexes = indexes;
        // -1 tells OnSucces to use the list instead of a single index.
        _index = -1;
    }

    public void DeleteMessage()
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;
        PlayerIONetwork.Instance.Client.BigDB.LoadSingle(
            "UserMessages",
            "UserId",
            new object[] { player.ConnectUserId },
            OnSucces);
    }

    private void OnSucces(DatabaseObject result)
    {
        if (result != null)
        {
            DatabaseArray dbArray = result.GetArray("Messages");
            // With the list constructor every listed position is removed, in descending order,
            // before the single Save.
            if (_index == -1)
            {
                for (int i = 0; i < _indexes.Count; i++)
                {
                    dbArray.RemoveAt(_indexes[i]);
                }
            }
            else
            {
                dbArray.RemoveAt(_index);
            }
            result.Save();
        }
    }
}
