/*
 * Event payload that hands a PlayerIO Client object to event handlers.
 */
using System;
using PlayerIOClient;

public class ConnectedToPlayerIOEventArgs : EventArgs
{
    public Client Client;

    public ConnectedToPlayerIOEventArgs(Client client)
    {
        Client = client;
    }
}
