/*
 * Hands the matching room's "matchAskOpponent" answer back to the matching room as a
 * MatchAskOpponentMessage, whose RoomId names the level room.
 */
using PlayerIOClient;

/// <summary>
/// The matching room's answer to MatchAskOpponentMessage.
/// </summary>
public class MatchAskOpponentAction : IMessageAction
{
    public MatchAskOpponentAction()
    {
    }

    public string Type
    {
        get
        {
            return "matchAskOpponent";
        }
    }

    public void UpdateAction(Message message)
    {
        PlayerIONetwork.Instance.MatchingRoom.ReceiveMessage(new MatchAskOpponentMessage(message));
    }

    /// <summary>
    /// Arrival does nothing; all the work waits for UpdateAction.
    /// </summary>
    public void InstantAction(Message message)
    {
    }
}
