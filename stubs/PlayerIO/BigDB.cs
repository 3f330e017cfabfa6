// Stands in for the Player.IO client SDK (and the game server's storage): BigDB tables kept in memory, shared by the process; each call answers on the next frame, as the SDK does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PlayerIOClient
{
    public class BigDB
    {
        /// <summary>Table name to key to stored object. Loads hand out copies; Save writes back what changed on its copy.</summary>
        public static readonly Dictionary<string, Dictionary<string, DatabaseObject>> Tables = new Dictionary<string, Dictionary<string, DatabaseObject>>();

        // Index properties by "table/index" where they differ from the index name; "-" marks a descending property.
        // Start and stop apply to the property after the given path values (or the last one).
        private static readonly Dictionary<string, string[]> Indexes = new Dictionary<string, string[]>
        {
            { "Leagues/Lower", new[] { "-Lower" } },
            { "Leaderboard/Rank", new[] { "-Rank" } },
            { "Leaderboard/UserLeague", new[] { "League", "LeagueDate", "LeagueGroup", "-Rank" } },
            { "Leaderboard/UserId", new[] { "UserID" } },
            { "Friends/FriendRequests", new[] { "ToPlayerID", "Status" } },
            { "AchievementRules/type", new[] { "type", "value" } }
        };

        private static int _nextKey;

        private readonly string _connectUserId;

        public BigDB(string connectUserId)
        {
            _connectUserId = connectUserId;
        }

        public static void Reset()
        {
            Tables.Clear();
            _nextKey = 0;
        }

        public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            DatabaseObject stored;
            DatabaseObject found = Table(table).TryGetValue(key, out stored) ? stored.Hand() : null;
            UnityEngine.EngineLoop.Later(() => successCallback(found));
        }

        public void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            Stored(table, key);
            Load(table, key, successCallback, errorCallback);
        }

        /// <summary>The player's PlayerObjects entry, keyed by the ConnectUserId, empty on first load.</summary>
        public void LoadMyPlayerObject(Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            LoadOrCreate("PlayerObjects", _connectUserId, successCallback, errorCallback);
        }

        /// <summary>Stores a copy of obj under key (a generated key when null).</summary>
        public void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            var created = obj.Clone();
            created.Table = table;
            created.Key = key ?? "key" + (++_nextKey).ToString(CultureInfo.InvariantCulture);
            Table(table)[created.Key] = created;
            if (successCallback != null)
            {
                Load(table, created.Key, successCallback);
            }
        }

        public void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            string[] properties;
            if (!Indexes.TryGetValue(table + "/" + index, out properties))
            {
                properties = new[] { index };
            }
            int pathLength = indexPath == null ? 0 : indexPath.Length;
            string range = properties[Math.Min(pathLength, properties.Length - 1)];
            int order = range.StartsWith("-") ? -1 : 1;
            range = range.TrimStart('-');

            var found = Table(table).Values.Where(o =>
                properties.All(p => o.Contains(p.TrimStart('-')))
                && Enumerable.Range(0, pathLength).All(i => Compare(o.Get(properties[i].TrimStart('-')), indexPath[i]) == 0)
                && (start == null || order * Compare(o.Get(range), start) >= 0)
                && (stop == null || order * Compare(o.Get(range), stop) <= 0));
            DatabaseObject[] answer = found.OrderBy(o => o.Get(range), Comparer<object>.Create((a, b) => order * Compare(a, b)))
                .Take(limit).Select(o => o.Hand()).ToArray();
            UnityEngine.EngineLoop.Later(() => successCallback(answer));
        }

        /// <summary>The first object of the index range for the values, or null.</summary>
        public void LoadSingle(string table, string index, object[] indexValue, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
        {
            LoadRange(table, index, indexValue, null, null, 1, found => successCallback(found.Length > 0 ? found[0] : null), errorCallback);
        }

        /// <summary>The stored object under the key, made empty if it is not there.</summary>
        internal static DatabaseObject Stored(string table, string key)
        {
            DatabaseObject stored;
            if (!Table(table).TryGetValue(key, out stored))
            {
                Table(table)[key] = stored = new DatabaseObject { Table = table, Key = key };
            }
            return stored;
        }

        private static Dictionary<string, DatabaseObject> Table(string table)
        {
            Dictionary<string, DatabaseObject> objects;
            if (!Tables.TryGetValue(table, out objects))
            {
                Tables[table] = objects = new Dictionary<string, DatabaseObject>();
            }
            return objects;
        }

        private static int Compare(object a, object b)
        {
            if (a is DateTime && b is DateTime)
            {
                return ((DateTime)a).CompareTo(b);
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is uint || value is long || value is ulong || value is float || value is double;
        }
    }
}
