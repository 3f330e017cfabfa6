// Stands in for the Player.IO client SDK (and the game server's storage): joining rooms, each join giving a Connection.
using System.Collections.Generic;

namespace PlayerIOClient
{
    public class Multiplayer
    {
        /// <summary>Room ids or room types whose next join fails with an error (each entry refuses once); set by whoever plays the server.</summary>
        public static readonly HashSet<string> Refused = new HashSet<string>();

        /// <summary>Room ids or room types whose next join is answered (or refused) only by Answer() (a server answering later, as the real one does).</summary>
        public static readonly HashSet<string> Held = new HashSet<string>();

        internal static readonly List<System.Action> Waiting = new List<System.Action>();

        /// <summary>Answers the held joins.</summary>
        public static void Answer()
        {
            var joins = Waiting.ToArray();
            Waiting.Clear();
            foreach (var join in joins) join();
        }

        public ServerEndpoint DevelopmentServer { get; set; }

        public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
            Join(roomId, roomType, roomData, joinData, successCallback, errorCallback);
        }

        public void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            Join(roomId, null, null, joinData, successCallback, errorCallback);
        }

        private static void Join(string roomId, string roomType, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
            // A held join is answered, or refused, only when Answer() is called.
            if (Take(Held, roomId, roomType))
            {
                Waiting.Add(() => Join(roomId, roomType, roomData, joinData, successCallback, errorCallback));
                return;
            }
            if (Take(Refused, roomId, roomType))
            {
                if (errorCallback != null)
                {
                    errorCallback(new PlayerIOError(ErrorCode.GeneralError, "Could not join room " + roomId));
                }
                return;
            }
            successCallback(new Connection(roomId, roomType, roomData, joinData));
        }

        // Takes the room id, or else the room type, out of the set; true when one was there.
        private static bool Take(HashSet<string> rooms, string roomId, string roomType)
        {
            return rooms.Remove(roomId) || (roomType != null && rooms.Remove(roomType));
        }
    }
}
