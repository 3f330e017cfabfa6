// Stands in for the Player.IO client SDK (and the game server's storage): a typed network message.
using System.Collections.Generic;

namespace PlayerIOClient
{
    public class Message
    {
        private readonly List<object> _values = new List<object>();

        private Message(string type, params object[] parameters)
        {
            Type = type;
            Add(parameters);
        }

        public static Message Create(string type, params object[] parameters)
        {
            return new Message(type, parameters);
        }

        public string Type { get; private set; }

        public int Count
        {
            get { return _values.Count; }
        }

        public void Add(params object[] parameters)
        {
            _values.AddRange(parameters);
        }

        public string GetString(int index) { return DatabaseObject.To<string>(_values[index], null); }

        public int GetInt(int index) { return DatabaseObject.To(_values[index], 0); }

        public uint GetUInt(int index) { return DatabaseObject.To(_values[index], 0u); }

        public float GetFloat(int index) { return DatabaseObject.To(_values[index], 0f); }

        public bool GetBoolean(int index) { return DatabaseObject.To(_values[index], false); }

        public override string ToString()
        {
            return Type + "(" + string.Join(", ", _values) + ")";
        }
    }
}
