/*
 * Event payload that carries a single ConnectingEventType value to handlers.
 */
using System;

public class ConnectingEventArgs : EventArgs
{
    public ConnectingEventType EventType;

    public ConnectingEventArgs(ConnectingEventType eventType)
    {
        EventType = eventType;
    }
}
