/*
 * Marks one stored user message as opened. It loads the player's UserMessages record by UserId,
 * sets Opened on the entry at the given index in its Messages array, and saves the record.
 */
using PlayerIOClient;
using Assets.Scripts.Network;

/// <summary>
/// Change user message state.
/// </summary>
public class ChangeUserMessage
{
    private int _index;

    public ChangeUserMessage(int index)
    {
        _index = index;
    }

    public void IsOpenUserMessage()
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;
        PlayerIONetwork.Instance.Client.BigDB.LoadSingle(
            "UserMessages",
            "UserId",
            new object[] { player.ConnectUserId },
            OnSuccesIsOpen);
    }

    private void OnSuccesIsOpen(DatabaseObject result)
    {
        // Nothing is written when no record exists for the player.
        if (result != null)
        {
            DatabaseArray dbArray = result.GetArray("Messages");
            // _index is the entry's position in the stored Messages array at the time of the call,
            // as set by the caller.
            DatabaseObject dbObject = dbArray[_index] as DatabaseObject;
            dbObject.Set("Opened", true);
            result.Save();
        }
    }
}
