// Stands in for the Player.IO client SDK (and the game server's storage): a stored object of named values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PlayerIOClient
{
    public class DatabaseObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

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

        /// <summary>Writes a copy of this object into its table (objects not loaded from a table are not stored).</summary>
        public void Save(Callback successCallback = null, Callback<PlayerIOError> errorCallback = null)
        {
            if (Table != null)
            {
                BigDB.Store(this);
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
