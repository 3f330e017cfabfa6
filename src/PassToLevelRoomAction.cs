using System;
using PlayerIOClient;

/// <summary>
/// Builds a T from each message of the given type (through T's Message constructor) and hands it
/// to the level room's current state.
/// </summary>
public class PassToLevelRoomAction<T> : IMessageAction where T : BaseMessage
{
    private readonly LevelRoom _room;
    private readonly string _type;

    public PassToLevelRoomAction(LevelRoom room, string type)
    {
        _room = room;
        _type = type;
    }

    public string Type
    {
        get
        {
            return _type;
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage((T)Activator.CreateInstance(typeof(T), message));
    }

    public void InstantAction(Message message)
    {
    }
}
