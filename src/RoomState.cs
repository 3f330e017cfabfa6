/*
 * Base for per-room states, generic over the room type; subclasses must handle messages, entry,
 * exit and the back button, while OnUpdate does nothing unless overridden.
 */
using UnityEngine;

public abstract class RoomState<T>
{
    protected Messenger Messenger;
    protected T Room;

    protected RoomState(T room, Messenger messenger)
    {
        Messenger = messenger;
        Room = room;
    }

    public abstract void ReceiveMessage(BaseMessage message);
    public abstract void OnEnter();
    public abstract void OnExit();
    public abstract void ClickOnBackButton();

    public virtual void OnUpdate()
    {

    }
}
