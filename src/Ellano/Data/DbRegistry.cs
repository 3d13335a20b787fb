using System.Collections.Concurrent;

namespace Ellano.Data
{
    /// <summary>
    /// Process-wide map of database ids to connection strings: "0" is the common database, "-1"
    /// the postgres database, tenant ids their own databases, and "nsdb_" + id the document
    /// database of that id.
    /// </summary>
    public static class DbRegistry
    {
        private const string NsDbPrefix = "nsdb_";

        private static readonly ConcurrentDictionary<string, (string ConnectionString, string Name)> _databases =
            new ConcurrentDictionary<string, (string, string)>();

        /// <summary>
        /// Raised when a database is asked for by id only; the handler looks up its connection
        /// strings and registers them.
        /// </summary>
        public static event Action<string> OnRegisterNewDatabase;

        public static void RegisterDatabase(string id, string connectionString, string name)
        {
            _databases[id] = (connectionString, name);
        }

        public static void RegisterDatabase(string id)
        {
            OnRegisterNewDatabase?.Invoke(id);
        }

        public static bool IsDatabaseRegistered(string id)
        {
            return id != null && _databases.ContainsKey(id);
        }

        public static string GetConnectionString(string id)
        {
            return id != null && _databases.TryGetValue(id, out var db) ? db.ConnectionString : null;
        }

        /// <summary>
        /// The document database entry holds a connection string and a database name, in either
        /// order; the one that is a MongoDB URL is the connection string.
        /// </summary>
        public static string GetNsdbConnectionString(string id)
        {
            var db = GetNsDb(id);
            return IsMongoUrl(db.Name) ? db.Name : IsMongoUrl(db.ConnectionString) ? db.ConnectionString : null;
        }

        public static string GetNsDbName(string id)
        {
            var db = GetNsDb(id);
            return IsMongoUrl(db.ConnectionString) || string.IsNullOrEmpty(db.ConnectionString) ? db.Name : db.ConnectionString;
        }

        public static void RemoveDatabase(string id)
        {
            _databases.TryRemove(id, out _);
        }

        public static void UnRegisterDatabase(string id)
        {
            RemoveDatabase(id);
        }

        private static (string ConnectionString, string Name) GetNsDb(string id)
        {
            var key = id.StartsWith(NsDbPrefix) ? id : NsDbPrefix + id;
            return _databases.TryGetValue(key, out var db) ? db : default;
        }

        private static bool IsMongoUrl(string value)
        {
            return value != null && value.StartsWith("mongodb", StringComparison.OrdinalIgnoreCase);
        }
    }
}
