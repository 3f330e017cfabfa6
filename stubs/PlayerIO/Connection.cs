// Stands in for the Player.IO client SDK (and the game server's storage): a room connection; the server side is played through Receive and Sent.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
    public class Connection
    {
        /// <summary>Every connection made, oldest first.</summary>
        public static readonly List<Connection> All = new List<Connection>();

        /// <summary>Messages the game sent while connected, in order.</summary>
        public readonly List<Message> Sent = new List<Message>();

        public Connection(string roomId, string roomType, Dictionary<string, string> roomData, Dictionary<string, string> joinData)
        {
            RoomId = roomId;
            RoomType = roomType;
            RoomData = roomData;
            JoinData = joinData;
            Connected = true;
            All.Add(this);
        }

        public event Action<object, Message> OnMessage;

        public event Action<object, string> OnDisconnect;

        public string RoomId { get; private set; }

        /// <summary>Null when the room was joined without a type (JoinRoom).</summary>
        public string RoomType { get; private set; }

        /// <summary>Null when the room was joined without room data (JoinRoom).</summary>
        public Dictionary<string, string> RoomData { get; private set; }

        public Dictionary<string, string> JoinData { get; private set; }

        public bool Connected { get; private set; }

        public void Send(Message message)
        {
            if (Connected)
            {
                Sent.Add(message);
            }
        }

        /// <summary>The server's side: delivers a message to the game as the server would.</summary>
        public void Receive(Message message)
        {
            if (OnMessage != null)
            {
                OnMessage(this, message);
            }
        }

        /// <summary>Closes the connection from either side and raises OnDisconnect.</summary>
        public void Disconnect()
        {
            if (!Connected)
            {
                return;
            }
            Connected = false;
            if (OnDisconnect != null)
            {
                OnDisconnect(this, "Disconnected");
            }
        }
    }
}
