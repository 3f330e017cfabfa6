// Stands in for the Player.IO client SDK (and the game server's storage): a stored object of named values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PlayerIOClient
{
    public class DatabaseObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        // The values this copy was handed by a load, or last saved: Save writes only what differs from them.
        private Dictionary<string, object> _handed = new Dictionary<string, object>();

        internal string Table;

        public string Key { get; internal set; }

        public int Count
        {
            get { return _properties.Count; }
        }

        public ICollection<string> Properties
        {
            get { return _properties.Keys; }
        }

        public bool Contains(string name)
        {
            return _properties.ContainsKey(name);
        }

        public DatabaseObject Set(string name, object value)
        {
            // Dates are kept to the millisecond, as the database stores them.
            if (value is DateTime)
            {
                var date = (DateTime)value;
                value = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerMillisecond, date.Kind);
            }
            _properties[name] = value;
            return this;
        }

        // A missing property gives the default.
        public string GetString(string name, string defaultValue = null) { return To(Get(name), defaultValue); }

        public int GetInt(string name, int defaultValue = 0) { return To(Get(name), defaultValue); }

        public uint GetUInt(string name, uint defaultValue = 0) { return To(Get(name), defaultValue); }

        public float GetFloat(string name, float defaultValue = 0) { return To(Get(name), defaultValue); }

        public bool GetBool(string name, bool defaultValue = false) { return To(Get(name), defaultValue); }

        public DateTime GetDateTime(string name, DateTime defaultValue = default(DateTime)) { return To(Get(name), defaultValue); }

        public DatabaseObject GetObject(string name) { return Get(name) as DatabaseObject; }

        public DatabaseArray GetArray(string name) { return Get(name) as DatabaseArray; }

        /// <summary>
        /// Writes into the stored object the properties changed or removed since this copy was handed out;
        /// the others stay as stored (objects not loaded from a table are not stored).
        /// </summary>
        public void Save(Callback successCallback = null, Callback<PlayerIOError> errorCallback = null)
        {
            if (Table != null)
            {
                DatabaseObject stored = BigDB.Stored(Table, Key);
                foreach (string name in _handed.Keys.Where(name => !Contains(name)))
                {
                    stored._properties.Remove(name);
                }
                foreach (var pair in _properties.Where(pair => !_handed.ContainsKey(pair.Key) || !Same(pair.Value, _handed[pair.Key])))
                {
                    stored._properties[pair.Key] = CloneValue(pair.Value);
                }
                _handed = Clone()._properties;
            }
            if (successCallback != null)
            {
                UnityEngine.EngineLoop.Later(() => successCallback());
            }
        }

        internal object Get(string name)
        {
            object value;
            _properties.TryGetValue(name, out value);
            return value;
        }

        internal DatabaseObject Clone()
        {
            var copy = new DatabaseObject { Table = Table, Key = Key };
            foreach (var pair in _properties)
            {
                copy._properties[pair.Key] = CloneValue(pair.Value);
            }
            return copy;
        }

        /// <summary>A copy to hand out, which remembers the values it was handed.</summary>
        internal DatabaseObject Hand()
        {
            var copy = Clone();
            copy._handed = Clone()._properties;
            return copy;
        }

        /// <summary>Equal values; nested objects and arrays are compared by their contents.</summary>
        private static bool Same(object a, object b)
        {
            var objectA = a as DatabaseObject;
            var objectB = b as DatabaseObject;
            if (objectA != null || objectB != null)
            {
                return objectA != null && objectB != null && objectA.Count == objectB.Count
                    && objectA._properties.All(pair => objectB.Contains(pair.Key) && Same(pair.Value, objectB.Get(pair.Key)));
            }
            var arrayA = a as DatabaseArray;
            var arrayB = b as DatabaseArray;
            if (arrayA != null || arrayB != null)
            {
                return arrayA != null && arrayB != null && arrayA.Count == arrayB.Count
                    && Enumerable.Range(0, arrayA.Count).All(i => Same(arrayA[i], arrayB[i]));
            }
            return Equals(a, b);
        }

        internal static object CloneValue(object value)
        {
            if (value is DatabaseObject)
            {
                return ((DatabaseObject)value).Clone();
            }
            return value is DatabaseArray ? ((DatabaseArray)value).Clone() : value;
        }

        /// <summary>Converts a stored value to T (numbers between types); null gives the default.</summary>
        internal static T To<T>(object value, T defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
