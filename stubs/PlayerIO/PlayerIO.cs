// Stands in for the Player.IO client SDK (and the game server's storage): the entry point and callback types.
using UnityEngine;

namespace PlayerIOClient
{
    public delegate void Callback();

    public delegate void Callback<T>(T value);

    public static class PlayerIO
    {
        public static readonly QuickConnect QuickConnect = new QuickConnect();

        public static void UnityInit(MonoBehaviour behaviour)
        {
        }

        /// <summary>Forgets users, BigDB tables, connections and refused rooms.</summary>
        public static void Reset()
        {
            QuickConnect.Users.Clear();
            BigDB.Reset();
            Connection.All.Clear();
            Multiplayer.Refused.Clear();
            Multiplayer.Held.Clear();
            Multiplayer.Waiting.Clear();
        }
    }
}
