using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// Routes each message to the action registered for its type; other types are ignored.
/// </summary>
public class MessageParser
{
    private readonly Dictionary<string, IMessageAction> _actions = new Dictionary<string, IMessageAction>();

    public void AddMessageType(IMessageAction messageAction)
    {
        // Adding a type again replaces its action, since rooms register theirs again on every
        // connect.
        _actions[messageAction.Type] = messageAction;
    }

    public void RemoveMessageType(string type)
    {
        _actions.Remove(type);
    }

    public void InstantAction(Message message)
    {
        IMessageAction action;
        if (_actions.TryGetValue(message.Type, out action))
        {
            action.InstantAction(message);
        }
    }

    public void UpdateAction(Message message)
    {
        IMessageAction action;
        if (_actions.TryGetValue(message.Type, out action))
        {
            action.UpdateAction(message);
        }
    }
}
