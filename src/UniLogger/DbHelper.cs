/*
 * Writes log records for one tenant into MongoDB collections named by each record's tablename. The
 * database name comes from DbRegistry. Each GetCollection call builds a new MongoClient, either
 * from the configured remote connection template or a parameterless default. A missing name or any
 * failure while connecting gives a null database, which the null-conditional in GetCollection
 * turns into a null collection. Both save methods stamp createddate in UTC before inserting, and
 * SaveAsync skips the insert when no database name was found.
 */
using MongoDB.Driver;
using System;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Data;

namespace UniLogger 
{
    public class DbHelper
    {
        readonly string _dataBase = null;
        public DbHelper(long databaseId)
        {
            // The registry key is "nsdb_" plus the id, so id 42 looks up "nsdb_42". The value
            // found is used as the database name, not as a connection string.
            _dataBase = DbRegistry.GetConnectionString("nsdb_"+databaseId);
        }
        private IMongoDatabase GetMongoDb()
        {
            if (!string.IsNullOrEmpty(_dataBase))
            {
                try
                {
                    MongoClient objectclient;
                    var dbname = _dataBase;
                    string connectionstring = ConfigurationRegistry.Configuration["ConnectionStrings:nsdb_remoteconnection"];
                    if (!string.IsNullOrEmpty(connectionstring))
                    {
                        // The {{mongo_db}} placeholder in the configured template is replaced by
                        // the database name, so one template serves every tenant.
                        connectionstring = connectionstring.Replace("{{mongo_db}}", dbname);
                        objectclient = new MongoClient(connectionstring);
                        return objectclient.GetDatabase(dbname);
                    }
                    else
                    {
                        // With no configured template, the parameterless client uses the driver's
                        // default local server.
                        objectclient = new MongoClient();
                        return objectclient.GetDatabase(dbname);
                    }
                }
                catch
                {
                   // Any failure returns null, and GetCollection then returns null.
                   return null;
                }
             }
            else
            {
                return null;
            }
        }
        private IMongoCollection<T> GetCollection<T>(string collection)
        {
            return GetMongoDb()?.GetCollection<T>(collection);
        }
        public void Save<T>(T obj) where T: BaseLog,ILogObject
        {
            obj.createddate = DateTime.UtcNow;
            var collection = this.GetCollection<T>(obj.tablename);
            collection.InsertOneAsync(obj);
        }
        public async Task SaveAsync<T>(T obj) where T : BaseLog, ILogObject
        { 
            if (!string.IsNullOrEmpty(_dataBase))
            {
                obj.createddate = DateTime.UtcNow;
                var collection = this.GetCollection<T>(obj.tablename);
               await collection.InsertOneAsync(obj);

            }
            await Task.Delay(0);
        }
       
        public IMongoCollection<T> GetCollection<T>() where T: BaseLog,ILogObject
        {
            // A throwaway instance is created only to read tablename, so T needs a public
            // parameterless constructor at run time.
            var obj = Activator.CreateInstance<T>();
            return GetCollection<T>(obj.tablename);
        }
    }
}
