/*
 * Writes log entries to MongoDB, either to a per-tenant database resolved from a numeric id
 * through DbRegistry or to the shared "ellano_common" database, whose connection string comes from
 * configuration. Each call builds a new MongoClient from a connection string after replacing its
 * {{mongo_db}} placeholder with the database name. It then inserts the entry into the collection
 * named by the entry's tablename, after stamping the UTC creation time.
 */
using System;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Driver;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Extensions;

namespace Ellano.Core.Loggers
{
    internal class DbHelper
    {
        private readonly string _dataBaseConString;

        private readonly string _dbName;

        public DbHelper(long databaseId)
        {
            // The connection-string key is the id with an "nsdb_" prefix, so id 42 gives
            // "nsdb_42"; the database name comes from a separate registry lookup.
            var dbName = "nsdb_" + databaseId;

            _dataBaseConString = DbRegistry.GetConnectionString(dbName);
            _dbName = DbRegistry.GetNsDbName(databaseId.ToString());
        }

        private IMongoDatabase GetMongoDb(string constr, string DbName)
        {
            if (string.IsNullOrEmpty(constr))
            {
                throw new ArgumentException("Connection string cannot be empty");
            }
            try
            {
                constr = constr.Replace("{{mongo_db}}", DbName);
                var client = new MongoClient(constr);
                return client.GetDatabase(DbName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IMongoCollection<T> GetCollection<T>(string collection)
        {
            return GetMongoDb(_dataBaseConString, _dbName).GetCollection<T>(collection);
        }

        private IMongoCollection<T> GetCollectionFromCommon<T>(string collection)
        {
            // Shared entries use the connection string from this configuration key and always go
            // to the fixed "ellano_common" database.
            var commondb = "Logging:database:commonConnectionString";
            var connectionString = ConfigurationRegistry.Configuration[commondb];
            var nsdb = "ellano_common";
            return GetMongoDb(connectionString, nsdb).GetCollection<T>(collection);
        }

        public async Task SaveAsync<T>(T obj) where T : BaseLog, ILog
        {
            // This overwrites createddate, so any value the caller set is replaced.
            obj.createddate = DateTime.UtcNow;
            var collection = GetCollection<T>(obj.tablename);
            await collection.InsertOneAsync(obj);
        }

        public async Task SaveToCommonAsync<T>(T obj) where T : BaseLog, ILog
        {
            obj.createddate = DateTime.UtcNow;
            var collection = GetCollectionFromCommon<T>(obj.tablename);
            await collection.InsertOneAsync(obj);
        }

        public IMongoCollection<T> GetCollection<T>() where T : BaseLog, ILog
        {
            // An instance is created only to read its tablename, so T needs a public parameterless
            // constructor.
            T log = Activator.CreateInstance<T>();
            return GetCollection<T>(log.tablename);
        }
    }
}
