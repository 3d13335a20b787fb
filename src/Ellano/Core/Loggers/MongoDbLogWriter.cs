/*
 * Inserts log documents into a MongoDB database selected by a numeric id. The constructor resolves
 * the connection string named nsdb_ plus the id, and the database name for that id. Each
 * collection lookup then builds a new MongoClient from these two values.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Threading.Tasks;
using Ellano.Data;

namespace Ellano.Core.Loggers
{
    public class MongoDbLogWriter : ILogWriter
    {
        private readonly string _dataBaseConString;
        private readonly string _dbName;

        public MongoDbLogWriter(long databaseId)
        {
            string eConnectionstringname = $"nsdb_{databaseId}";
            _dataBaseConString = DbRegistry.GetConnectionString(eConnectionstringname);
            _dbName = DbRegistry.GetNsDbName(databaseId.ToString());
        }

        public ILogWriter GetWriter(long databaseId)
        {
            return null;
        }
        /// <summary>
        /// The {{mongo_db}} placeholder in the connection string is replaced with the database name
        /// before the client is built. Any exception in these steps becomes a null return.
        /// </summary>
        private IMongoDatabase GetMongoDb(string constr, string DbName)
        {
            if (string.IsNullOrEmpty(constr))
            {
                throw new ArgumentException("Connection string cannot be empty");
            }
            try
            {
                constr = constr.Replace("{{mongo_db}}", DbName);
                var mongoclient = new MongoClient(constr);
                return mongoclient.GetDatabase(DbName);
            }
            catch
            {
                return null;
            }
        }

        private IMongoCollection<T> GetCollection<T>(string collection)
        {
            return GetMongoDb(_dataBaseConString, _dbName).GetCollection<T>(collection);
        }

        public async Task<string> WriteAsync<T>(T obj) where T : BaseLog, ILog
        {
            ILog logobj = obj;
            BaseLog logbase = obj;
            obj.createddate = DateTime.UtcNow;
            var collection = GetCollection<T>(((ILog)obj).__TableName);
            // The key property is found by name on the runtime type, for example ApiLogId for
            // ApiLog. A null key gets a new ObjectId in both _id and that property. A supplied key
            // is written back unchanged and returned, and _id is left alone.
            var pkvalue = logobj.GetType().GetProperty(logobj.__PkColumn).GetValue(logobj);
            if (pkvalue == null)
            {
                var pkid = ObjectId.GenerateNewId();
                logbase._id = pkid;
                pkvalue = pkid.ToString();
            }
            logobj.GetType().GetProperty(logobj.__PkColumn).SetValue(logobj, pkvalue);
            await collection.InsertOneAsync(obj);
            return pkvalue.ToString();
        }

        public IMongoCollection<T> GetCollection<T>() where T : BaseLog, ILog
        {
            // Creates an instance only to read its table name, so T needs a parameterless
            // constructor.
            var obj = Activator.CreateInstance<T>();
            return GetCollection<T>(((ILog)obj).__TableName);
        }
    }
}
