/*
 * Stores cache entries as JSON strings in a MongoDB database named cachedb, with one collection
 * per cache key's UniqueKey, and keeps several application processes in step through that
 * database. Each process registers its app code in the cachedclients collection when an instance
 * is built. Updating an existing entry or removing one then queues a notice in every other
 * registered client's own update-queue collection. RefreshUpdates drains the current client's
 * queue by asking CacheManager to reload each named key and then deleting the notice. Two static
 * flags, set through test-and-set helpers, keep registration and queue draining from starting
 * twice in one process.
 */
using MongoDB.Driver;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using Ellano.Configurations;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
using System.Text.RegularExpressions;

namespace Ellano.Core.Helpers
{
    public class MongoDbCacheHelper : BaseCacheHelper, ICacheHelper
    {
        private readonly string _connectionstring;
        private readonly string _cachedb;
        private readonly string _cachecollection;
        private readonly string _currentclientcode;
        private readonly string _cacheupdatequeue;

        /// <summary>
        /// Static, so every instance in the process shares it: once one instance registers, later
        /// instances skip registration until Clear() resets the flag.
        /// </summary>
        private static bool _isCacheClientRegistered = false;
        /// <summary>
        /// Static; stays true while some instance is draining the update queue, so another
        /// RefreshUpdates call in the same process does nothing.
        /// </summary>
        private static bool _isCacheClientRefreshing = false;

        private TimeSpan defaultCacheTime = TimeSpan.Zero;

        private object isRegistered = new object();
        private object isRefeshing = new object();


        public MongoDbCacheHelper()
        {
            // BsonClassMap registration is process-wide, and registering the same type twice
            // throws, so each map is added only if it is not already there. SetIgnoreExtraElements
            // lets reads succeed even though stored documents carry an _id that these classes have
            // no member for.
            if (!BsonClassMap.IsClassMapRegistered(typeof(MongoCacheSet)))
            {
                BsonClassMap classmap = new BsonClassMap(typeof(MongoCacheSet));
                classmap.AutoMap();
                classmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(classmap);
            }
            if (!BsonClassMap.IsClassMapRegistered(typeof(MongoCacheClient)))
            {
                BsonClassMap classmap = new BsonClassMap(typeof(MongoCacheClient));
                classmap.AutoMap();
                classmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(classmap);
            }
            if (!BsonClassMap.IsClassMapRegistered(typeof(MongoCacheUpdateQueue)))
            {
                BsonClassMap classmap = new BsonClassMap(typeof(MongoCacheUpdateQueue));
                classmap.AutoMap();
                classmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(classmap);
            }
            // These names must be set before RegisterCacheClient runs, because it builds the
            // connection and the collection names from them.
            _cachedb = "cachedb";
            // Prefix for per-key collections: a UniqueKey of " Users " maps to
            // cachecollection_users.
            _cachecollection = "cachecollection_";
            // Prefix for per-client notice queues; the client code is trimmed and lower-cased
            // before it is appended.
            _cacheupdatequeue = "cacheupdatequeue_";
            _connectionstring = ConfigurationRegistry.GetMongoCacheConnString();
            _currentclientcode = ConfigurationRegistry.GetAppCode();
            RegisterCacheClient();

        }

        /// <summary>
        /// Searches for the full key string inside the collection for the key's UniqueKey and reads
        /// only the first match. A miss returns default(T), which is null for reference types and 0
        /// for int. ObjectCreationHandling.Replace makes Json.NET replace collections that a
        /// constructor fills in advance, rather than appending to them.
        /// </summary>
        public T Get<T>(CacheKey key)
        {
            FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Eq<string>(MongoCacheSet.Property.cachekey.ToString(), key.ToString());

            var projection = Builders<MongoCacheSet>.Projection.Include(p => p.cachekey).Include(p => p.cachevalue);

            var matchedDoc = GetCacheCollection(key).Find<MongoCacheSet>(filter).Project<MongoCacheSet>(projection).ToList();

            if (matchedDoc.Count == 0) return default(T);
            string data = matchedDoc[0].cachevalue;

            return JsonConvert.DeserializeObject<T>(data, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }

        public void Set<T>(CacheKey key, T value)
        {
            Set<T>(key, value, defaultCacheTime);
        }

        /// <summary>
        /// A null value deletes the key instead of storing it. An existing key is updated in place
        /// and the other registered clients are told to reload it. A new key is inserted with both
        /// dates set, and no notice is sent for it.
        /// </summary>
        public void Set<T>(CacheKey key, T value, TimeSpan timeout)
        {
            if (value != null)
            {
                if (IsInCache(key))
                {
                    string data = JsonConvert.SerializeObject(value);

                    FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Eq<string>(MongoCacheSet.Property.cachekey.ToString(), key.ToString());
                    var update = Builders<MongoCacheSet>.Update
                            .Set(MongoCacheSet.Property.cachevalue.ToString(), data)
                            .Set(MongoCacheSet.Property.lastupdateddate.ToString(), DateTime.UtcNow);

                    GetCacheCollection(key).UpdateOne(filter, update);
                    // Runs after the write, so a client that reloads from its queue reads the new
                    // value.
                    NotifyClients(key);
                }
                else
                {

                    string data = JsonConvert.SerializeObject(value);
                    GetCacheCollection(key).InsertOne(new MongoCacheSet()
                    {
                        cachekey = key.ToString(),
                        cachevalue = data,
                        createddate = DateTime.UtcNow,
                        lastupdateddate = DateTime.UtcNow
                    });
                }
            }
            else
            {
                Remove(key);
            }
        }

        /// <summary>
        /// Deletes every document carrying the key's string, then queues a reload notice for the
        /// other clients. It returns true whether or not anything matched.
        /// </summary>
        public bool Remove(CacheKey key)
        {
            FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Eq<string>(MongoCacheSet.Property.cachekey.ToString(), key.ToString());
            // .Result blocks until the asynchronous delete completes; the DeleteResult is not
            // inspected afterwards.
            DeleteResult result = GetCacheCollection(key).DeleteManyAsync(filter).Result;
            NotifyClients(key);
            return true;
        }

        public bool IsInCache(CacheKey key)
        {

            FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Eq<string>(MongoCacheSet.Property.cachekey.ToString(), key.ToString());
            long count = GetCacheCollection(key).CountDocuments(filter);
            return (count > 0);
        }

        public void Clear()
        {
            GetCacheClient().DropDatabase(_cachedb);
            // This process registers itself again so it keeps receiving notices.
            _isCacheClientRegistered = false;
            RegisterCacheClient();
        }

        /// <summary>
        /// Deletes the keys of the unique key for the tenant (all tenants for tenant 0).
        /// </summary>
        public void Clear(string cacheUniqueKey, long tenantid)
        {
            // The ^ anchor together with Regex.Escape makes the formatted key a literal prefix, so
            // regex characters inside it match only themselves and every key starting with it is
            // deleted. Only this UniqueKey's collection is touched, and no clients are notified.
            FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Regex(MongoCacheSet.Property.cachekey.ToString(), new BsonRegularExpression("^" + Regex.Escape(GetFormattedCacheKey(cacheUniqueKey, tenantid))));
            GetCacheCollection(new CacheKey() { UniqueKey = cacheUniqueKey }).DeleteMany(filter);
        }

        /// <summary>
        /// Deletes the keys of the tenant from every cache collection (all keys for tenant 0); the
        /// client registrations stay.
        /// </summary>
        public void Clear(long tenantid)
        {
            // Unlike the per-key Clear, this pattern has no ^ anchor, so a key matches wherever
            // the formatted tenant text appears inside it.
            FilterDefinition<MongoCacheSet> filter = Builders<MongoCacheSet>.Filter.Regex(MongoCacheSet.Property.cachekey.ToString(), new BsonRegularExpression(Regex.Escape(GetFormattedCacheKey(tenantid))));
            foreach (string collection in GetCacheDb().ListCollectionNames().ToList())
            {
                // Skips the registered-clients collection, which shares the cachecollection_
                // prefix; update-queue collections use a different prefix and are never matched.
                if (collection.StartsWith(_cachecollection) && collection != _cachecollection + "cachedclients")
                    GetCacheDb().GetCollection<MongoCacheSet>(collection).DeleteMany(filter);
            }
        }

        public void Refresh(CacheKey key, CacheOptions options)
        {
        }

        /// <summary>
        /// Does nothing if another call in this process already holds the refresh flag. Otherwise
        /// it reads every pending notice (statusid 1) from the current client's queue. For each one
        /// it asks CacheManager to reload the key with null options, then deletes that notice.
        /// </summary>
        public void RefreshUpdates()
        {
            if (!IsRefreshing())
            {
                FilterDefinition<MongoCacheUpdateQueue> filter = Builders<MongoCacheUpdateQueue>.Filter.Eq<int>(MongoCacheUpdateQueue.Property.statusid.ToString(), 1);

                var projection = Builders<MongoCacheUpdateQueue>.Projection.Include(p => p.cachekey).Include(p => p.createddate);

                // The queue is read only once, before the loop; notices added while the loop runs
                // wait for the next call.
                var matchedDoc = GetCacheUpdateQueueCollection(_currentclientcode).Find<MongoCacheUpdateQueue>(filter).Project<MongoCacheUpdateQueue>(projection).ToList();


                try
                {
                    foreach (MongoCacheUpdateQueue cacheset in matchedDoc)
                    {
                        CacheManager.UpdateCacheValue(CacheKey.FromString(cacheset.cachekey), null);
                        // Deletes by key, so one reload clears all repeated notices for that key.
                        RemoveFromRefreshQueue(_currentclientcode, cacheset.cachekey);
                    }
                }
                finally
                {
                    // The reset runs even if a reload or delete throws.
                    _isCacheClientRefreshing = false;
                }
            }

        }

        /// <summary>
        /// Test-and-set: the first caller flips the flag to true and gets false, which means it now
        /// owns registration; later callers get true until the flag is reset. Example: with the
        /// flag false it returns false and leaves the flag true; the next call returns true.
        /// </summary>
        private bool IsRegistered()
        {
            lock (isRegistered)
            {
                if (!_isCacheClientRegistered)
                {
                    _isCacheClientRegistered = true;
                    return !_isCacheClientRegistered;
                }
                else
                {
                    return _isCacheClientRegistered;
                }
            }
        }

        /// <summary>
        /// Same test-and-set as IsRegistered, applied to the refresh flag. A false result obliges
        /// the caller to reset _isCacheClientRefreshing when done, as the finally block in
        /// RefreshUpdates does.
        /// </summary>
        private bool IsRefreshing()
        {
            lock (isRefeshing)
            {

                if (!_isCacheClientRefreshing)
                {
                    _isCacheClientRefreshing = true;
                    return !_isCacheClientRefreshing;
                }
                else
                {
                    return _isCacheClientRefreshing;
                }
            }
        }

        private void RegisterCacheClient()
        {
            // Registration is skipped when no app code is configured, because that code names both
            // the client entry and its queue collection.
            if (!string.IsNullOrEmpty(_currentclientcode) && !IsRegistered())
            {
                RegisterClient(_currentclientcode);
                _isCacheClientRegistered = true;
            }
        }

        /// <summary>
        /// Inserts a new active entry (statusid 1) on each call without checking for an existing
        /// one for the code, and returns true for any non-empty code.
        /// </summary>
        private bool RegisterClient(string clientCode)
        {
            if (!string.IsNullOrEmpty(clientCode))
            {
                var client = GetCacheClient();
                if (client != null)
                {
                    GetCacheClients().InsertOne(new MongoCacheClient()
                    {
                        clientcode = clientCode,
                        registeredon = DateTime.UtcNow,
                        statusid = 1
                    });
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the first active entry for the code, or null when none matches.
        /// </summary>
        private MongoCacheClient GetCacheClient(string clientcode)
        {
            FilterDefinition<MongoCacheClient> filter = Builders<MongoCacheClient>.Filter.Eq<int>(MongoCacheClient.Property.statusid.ToString(), 1);
            filter &= Builders<MongoCacheClient>.Filter.Eq<string>(MongoCacheClient.Property.clientcode.ToString(), clientcode);

            var projection = Builders<MongoCacheClient>.Projection.Include(p => p.clientcode).Include(p => p.statusid);

            var matchedDoc = GetCacheClients().Find<MongoCacheClient>(filter).Project<MongoCacheClient>(projection).ToList();
            if (matchedDoc.Count == 0) return null;
            return matchedDoc[0];
        }

        /// <summary>
        /// Returns null rather than an empty list when no active client exists, so callers must
        /// check for null.
        /// </summary>
        private System.Collections.Generic.List<MongoCacheClient> GetAllCacheClients()
        {
            FilterDefinition<MongoCacheClient> filter = Builders<MongoCacheClient>.Filter.Eq<int>(MongoCacheClient.Property.statusid.ToString(), 1);
            var projection = Builders<MongoCacheClient>.Projection.Include(p => p.clientcode).Include(p => p.statusid);
            var matchedDoc = GetCacheClients().Find<MongoCacheClient>(filter).Project<MongoCacheClient>(projection).ToList();
            if (matchedDoc.Count == 0) return null;
            return matchedDoc;
        }

        /// <summary>
        /// Leaves out the given code, so a writer never queues notices for itself; returns null
        /// when no other active client exists.
        /// </summary>
        private System.Collections.Generic.List<MongoCacheClient> GetAllCacheClientsExcept(string clientcode)
        {
            FilterDefinition<MongoCacheClient> filter = Builders<MongoCacheClient>.Filter.Eq<int>(MongoCacheClient.Property.statusid.ToString(), 1);
            filter &= Builders<MongoCacheClient>.Filter.Ne<string>(MongoCacheClient.Property.clientcode.ToString(), clientcode);
            var projection = Builders<MongoCacheClient>.Projection.Include(p => p.clientcode).Include(p => p.statusid);
            var matchedDoc = GetCacheClients().Find<MongoCacheClient>(filter).Project<MongoCacheClient>(projection).ToList();
            if (matchedDoc.Count == 0) return null;
            return matchedDoc;
        }

        /// <summary>
        /// Adds one notice for each other active client, each in that client's own queue; when
        /// there are no other clients nothing is written.
        /// </summary>
        private void NotifyClients(CacheKey key)
        {
            var clients = GetAllCacheClientsExcept(_currentclientcode);
            if (clients != null)
            {
                if (clients.Count > 0)
                {
                    foreach (var client in clients)
                    {
                        AddToRefreshQueue(client.clientcode, key);
                    }
                }
            }
        }

        /// <summary>
        /// Each notice is a new document, so a key changed twice before the target drains its queue
        /// has two notices there.
        /// </summary>
        private void AddToRefreshQueue(string clientcode, CacheKey key)
        {
            if (clientcode != null)
            {
                GetCacheUpdateQueueCollection(clientcode).InsertOne(new MongoCacheUpdateQueue()
                {
                    cachekey = key.ToString(),
                    clientcode = clientcode,
                    statusid = 1,
                    createddate = DateTime.UtcNow
                });
            }
        }

        private void RemoveFromRefreshQueue(string clientcode, string key)
        {
            FilterDefinition<MongoCacheUpdateQueue> filter = Builders<MongoCacheUpdateQueue>.Filter.Eq<string>(MongoCacheUpdateQueue.Property.cachekey.ToString(), key);
            DeleteResult result = GetCacheUpdateQueueCollection(clientcode).DeleteManyAsync(filter).Result;
        }

        private IMongoCollection<MongoCacheSet> GetCacheCollection(CacheKey key)
        {
            // Trim and ToLower make UniqueKeys that differ only in case or padding share one
            // collection; a null UniqueKey throws here.
            return GetCacheDb().GetCollection<MongoCacheSet>(_cachecollection + key.UniqueKey.Trim().ToLower());
        }

        private IMongoCollection<MongoCacheUpdateQueue> GetCacheUpdateQueueCollection(string clientcode)
        {
            // Client codes are trimmed and lower-cased the same way, so RefreshUpdates reads the
            // same queue that NotifyClients wrote for that code.
            return GetCacheDb().GetCollection<MongoCacheUpdateQueue>(_cacheupdatequeue + clientcode.Trim().ToLower());
        }

        private IMongoCollection<MongoCacheClient> GetCacheClients()
        {
            // Registered clients are stored beside the data collections as
            // cachecollection_cachedclients, which is why Clear(long) skips that name.
            CacheKey key = new CacheKey() { UniqueKey = "cachedclients" };
            return GetCacheClients(key);
        }

        private IMongoCollection<MongoCacheClient> GetCacheClients(CacheKey key)
        {
            return GetCacheDb().GetCollection<MongoCacheClient>(_cachecollection + key.UniqueKey.Trim().ToLower());
        }

        private IMongoDatabase GetCacheDb()
        {
            return GetCacheClient().GetDatabase(_cachedb);
        }

        /// <summary>
        /// Builds a new MongoClient on every call. The {{mongo_db}} placeholder in the configured
        /// string is replaced by cachedb; with no configured string, the driver's default
        /// connection settings are used.
        /// </summary>
        private MongoClient GetCacheClient()
        {
            if (!string.IsNullOrEmpty(_connectionstring))
            {
                string replacedconstr = _connectionstring.Replace("{{mongo_db}}", _cachedb);
                return new MongoClient(replacedconstr);
            }
            else
            {
                return new MongoClient();

            }
        }
    }
}
