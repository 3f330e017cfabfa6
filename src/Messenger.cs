/*
 * Wraps one Player.IO Connection, which may be absent, and hands each arriving message to a
 * MessageParser twice. InstantAction runs at once, on whatever thread raises OnMessage.
 * UpdateAction runs later, when the owner calls FixedUpdate. Arrivals are kept in a locked list
 * that FixedUpdate copies, handles and trims. Sends are dropped while no connection is set.
 * Reinitialize attaches a new connection, and Disconnect closes a live one and forgets it.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;
using Object = UnityEngine.Object;

public class Messenger
{
    private Connection _connection;
    private MessageParser _parser = new MessageParser();
    private List<Message> _arrivedMessages = new List<Message>();
    public string Name = "Unknown";

    /// <summary>
    /// A null connection is allowed. Nothing is subscribed, and IsConnected stays false until
    /// Reinitialize supplies a real connection.
    /// </summary>
    public Messenger(Connection connection, string name)
    {
        this._connection = connection;
        this.Name = name;

        if (connection != null)
        {
            this._connection.OnMessage += OnMessageArrived;
            this._connection.OnDisconnect += this.OnDisconnectHandler;
        }
    }

    public bool IsConnected
    {
        get
        {
            if (this._connection == null)
                return false;

            return this._connection.Connected;
        }
    }

    public Connection Connection
    {
        get { return this._connection; }
    }

    /// <summary>
    /// Unsubscribes both handlers so a dropped connection delivers nothing more, but the connection
    /// object itself stays referenced.
    /// </summary>
    private void OnDisconnectHandler(object sender, string message)
    {
        Debug.LogWarning("on disconnected: " + message);
        this._connection.OnMessage -= OnMessageArrived;
        this._connection.OnDisconnect -= this.OnDisconnectHandler;
    }

    public void SendMessage(BaseMessage message)
    {
        if (this._connection == null)
            return;

        this._connection.Send(message.GetMessage());
    }

    public void SendRawMessage(Message message)
    {
        if (this._connection != null)
        {
            this._connection.Send(message);
        }
    }

    public void AddMessageType(IMessageAction messageAction)
    {
        this._parser.AddMessageType(messageAction);
    }

    public void RemoveMessageType(string type)
    {
        this._parser.RemoveMessageType(type);
    }

    private void OnMessageArrived(object sender, Message e)
    {
        lock (this._arrivedMessages)
        {
            this._arrivedMessages.Add(e);
        }
        this._parser.InstantAction(e);
    }

    public void FixedUpdate()
    {
        List<Message> messages;
        lock (this._arrivedMessages)
        {
            messages = new List<Message>(this._arrivedMessages);
        }
        foreach (Message message in messages)
        {
            this._parser.UpdateAction(message);

        }
        // Processed messages are removed after the loop, not inside it, because removing items
        // during foreach would throw.
        lock (this._arrivedMessages)
        {
            // Only the first messages.Count entries are removed. Messages that another thread
            // added while the loop ran stay queued for the next call.
            this._arrivedMessages.RemoveRange(0, messages.Count);
        }
    }

    public void Disconnect()
    {
        if (this._connection != null && this._connection.Connected)
        {
            this._connection.OnDisconnect -= this.OnDisconnectHandler;
            this._connection.Disconnect();
            this._connection = null;
        }
    }

    public void Reinitialize(Connection connection)
    {
        this._connection = connection;
        this._connection.OnDisconnect += this.OnDisconnectHandler;
        this._connection.OnMessage += OnMessageArrived;
    }
}
