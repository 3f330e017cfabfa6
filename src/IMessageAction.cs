using PlayerIOClient;

/// <summary>
/// Handles one server message type: InstantAction as the message arrives, UpdateAction on the next
/// FixedUpdate.
/// </summary>
public interface IMessageAction
{
    string Type { get; }
    void UpdateAction(Message message);
    void InstantAction(Message message);
}
