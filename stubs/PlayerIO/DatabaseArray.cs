// Stands in for the Player.IO client SDK (and the game server's storage): a stored list of values.
using System.Collections;
using System.Collections.Generic;

namespace PlayerIOClient
{
    public class DatabaseArray : IEnumerable
    {
        private readonly List<object> _values = new List<object>();

        public int Count
        {
            get { return _values.Count; }
        }

        public object this[int index]
        {
            get { return _values[index]; }
        }

        public DatabaseArray Add(object value)
        {
            _values.Add(value);
            return this;
        }

        public void RemoveAt(int index)
        {
            _values.RemoveAt(index);
        }

        // An index past the end gives the default.
        public string GetString(int index, string defaultValue = null) { return DatabaseObject.To(At(index), defaultValue); }

        public int GetInt(int index, int defaultValue = 0) { return DatabaseObject.To(At(index), defaultValue); }

        public uint GetUInt(int index, uint defaultValue = 0) { return DatabaseObject.To(At(index), defaultValue); }

        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        internal DatabaseArray Clone()
        {
            var copy = new DatabaseArray();
            foreach (var value in _values)
            {
                copy._values.Add(DatabaseObject.CloneValue(value));
            }
            return copy;
        }

        private object At(int index)
        {
            return index >= 0 && index < _values.Count ? _values[index] : null;
        }
    }
}
