/*
 * Maps a generic data-context contract onto MongoDB. Each call resolves a database through
 * DbRegistry and configuration, lowercases the collection name, renders an Exp expression into a
 * JSON filter with a NoSqlDialect, and then runs a find, count, insert, update or delete. Reads
 * return one of three shapes: typed lists built by auto-mapped BSON deserialization, DataTables
 * built from document elements, or a Json holder that pairs a total match count with one
 * serialized page. Writes start from dictionaries; inserts generate an ObjectId string key and
 * updates always set statusid to 1. Most public methods come in an async and a blocking form with
 * the same steps, and a new MongoClient is built each time a database is resolved.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System.Data;
using MongoDB.Driver;
using System.Text.Json;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;

namespace Ellano.Data.DbProviders.MongoDbProvider
{
    public class DbContext : INsDbContext, IDisposable, IResolvable
    {
        /// <summary>
        /// Set once in the constructor and exposed through Dialect. Only the GetJsonAsync overloads
        /// render with it; every other method builds its own NoSqlDialect.
        /// </summary>
        private ISqlDialect dialect = null;

        /// <summary>
        /// Each instance has its own lock object. It serializes GetSerialized calls made on that
        /// instance only.
        /// </summary>
        private object _lock = new object();
        public DbContext() 
        {
            dialect = new NoSqlDialect();
        }

        public ISqlDialect Dialect
        {
            get { return dialect; }
        }

        /// <summary>
        /// Registers the database id on first use, then reads its database name and lowercases it.
        /// The connection string comes from the registry first, then from the configuration key,
        /// and finally falls back to a parameterless MongoClient, which uses the driver's default
        /// server. Any exception on this path, including registry or configuration failures, makes
        /// it return null.
        /// </summary>
        private IMongoDatabase GetMongoDb(string DatabaseId)
        {
            try
            {
                MongoClient client = null;
                if (DbRegistry.IsDatabaseRegistered(DatabaseId) == false)
                    DbRegistry.RegisterDatabase(DatabaseId);

                string _dbname = DbRegistry.GetNsDbName(DatabaseId).ToLower();

                string _cstring = DbRegistry.GetNsdbConnectionString(DatabaseId);
                if(string.IsNullOrEmpty(_cstring))
                {
                    _cstring = ConfigurationRegistry.Configuration["ConnectionStrings:nsdb_remoteconnection"];
                }
                if (!string.IsNullOrEmpty(_cstring))
                { 

                    _cstring = _cstring.Replace("{{mongo_db}}", _dbname);
                    client = new MongoClient(_cstring);
                    return client.GetDatabase(_dbname);

                }
                else
                {
                    client = new MongoClient();
                    return client.GetDatabase(_dbname);
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {


            }
        }
        /// <summary>
        /// Lowercases the collection name, so "Orders" and "orders" reach the same collection. T is
        /// the element type the driver deserializes into.
        /// </summary>
        private IMongoCollection<T> GetCollection<T>(string DatabaseId, string tablename)
        {
            IMongoDatabase database = GetMongoDb(DatabaseId);
            var collection = database.GetCollection<T>(tablename.ToLower());

            return collection;
        }
        /// <summary>
        /// Registers an auto map for T the first time T is seen, with extra elements ignored.
        /// Stored fields that have no matching member on T are then skipped instead of failing
        /// deserialization. The documents are converted in their original order.
        /// </summary>
        private List<T> GetSerialized<T>(List<BsonDocument> res)
        {
            lock(_lock)
            {
                var resultslist = new List<T>();
                if (!BsonClassMap.IsClassMapRegistered(typeof(T)))
                    BsonClassMap.RegisterClassMap<T>(cm => { cm.AutoMap(); cm.SetIgnoreExtraElements(true); });
                foreach (var document in res)
                {
                    var row = BsonSerializer.Deserialize<T>(document);
                    resultslist.Add(row);
                }
                return resultslist;
            }
           
        }
        /// <summary>
        /// Replaces the latid and lngid values with Decimal128 parsed from their string form, so
        /// "12.5" becomes Decimal128 12.5. If a key is missing or a value does not parse, the
        /// exception is swallowed. In that case latid may already be converted while lngid stays as
        /// it was. The same dictionary instance is mutated and returned.
        /// </summary>
        private IDictionary<string, object> SerializedDictionary(IDictionary<string, object> dict)
        {//latid,lngid
            try
            {
                dict["latid"] = Decimal128.Parse(dict["latid"].ToString());
                dict["lngid"] = Decimal128.Parse(dict["lngid"].ToString());
            }
            catch (Exception ex)
            {

            }

            return dict;
        }
        /// <summary>
        /// No client or cursor outlives a single call, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// Requests page 0 with size 1, which gives skip 0 and limit 1 under a createddate
        /// descending sort. The result is the newest matching document, or default(T), which is
        /// null for reference types, when nothing matches.
        /// </summary>
        public async Task<T> GetAsync<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters)
        {
            T result = default;
            var response = await GetListAsync<T>(connection, tablename, expression, parameters, 0, 1);
            if (response != null && response.Count > 0)
                result = response[0];
            return result;

        }
        public async Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize)
        {
            var collection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
            var filter = FilterDefinition<BsonDocument>.Empty;
            if (expression!=null)
            {
                // Renders the expression to a JSON filter string. A null expression or an empty
                // rendering keeps the Empty filter, which matches every document in the
                // collection.
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) 
                    filter = new JsonFilterDefinition<BsonDocument>(cr);
            }

            // With no sort supplied, results are ordered newest first by the createddate field.
            SortDefinition<BsonDocument> sort = Builders<BsonDocument>.Sort.Descending("createddate");
            // Skip is the page index multiplied by the page size. For example, pageindex 2 with
            // pagesize 10 gives skip 20 and limit 10, which returns documents 21 to 30 in sort
            // order.
            FindOptions<BsonDocument> findoptions = new FindOptions<BsonDocument> { Sort = sort,Skip = pageindex * pagesize };
            // A page size of 0 leaves Limit unset, and the skip is also 0 whatever the page index,
            // so every match is returned.
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            using (var cursor = await collection.FindAsync<BsonDocument>(filter, findoptions, default))
            {
                List<BsonDocument> documentsList = new List<BsonDocument>();
                // Drains the cursor batch by batch and keeps every document in memory.
                // Deserialization into T only happens after the whole result has been read.
                while (await cursor.MoveNextAsync())
                {
                    documentsList.AddRange(cursor.Current);
                }
                return this.GetSerialized<T>(documentsList);
            }
        }
        /// <summary>
        /// Page size 0 means no limit, so this returns all matches.
        /// </summary>
        public async Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters)
        {
            return await GetListAsync<T>(connection, tablename, expression, parameters, 0, 0);
        }
        public async Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, SortList sortlist)
        {
            var collection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
            var filter = FilterDefinition<BsonDocument>.Empty;
            if (expression!=null)
            {
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
            }
            SortDefinition<BsonDocument> sort;
            // Only the first SortList entry is used; later entries are ignored. A null or empty
            // list falls back to createddate descending.
            if(sortlist!=null && sortlist.Count>0)
            {
                var _s = sortlist[0];
                if (_s.Order == Enums.SortOrder.DESC)
                    sort = Builders<BsonDocument>.Sort.Descending(_s.PropertyName);
                else
                    sort = Builders<BsonDocument>.Sort.Ascending(_s.PropertyName);
            }
            else
            {
                sort = Builders<BsonDocument>.Sort.Descending("createddate");
            }
            
            FindOptions<BsonDocument> findoptions = new FindOptions<BsonDocument> { Sort = sort, Skip =   pageindex * pagesize };
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            using (var cursor = await collection.FindAsync<BsonDocument>(filter, findoptions, default))
            {
                List<BsonDocument> documentsList = new List<BsonDocument>();
                while (await cursor.MoveNextAsync())
                {
                    foreach (var document in cursor.Current)
                    {
                        documentsList.Add(document);
                    }
                }
                return this.GetSerialized<T>(documentsList);
            }
        }
        /// <summary>
        /// Builds the table column set as the union of element names across the deserialized rows.
        /// A column first seen on a later row is left DBNull in earlier rows, and fields a row
        /// lacks are DBNull too. Cell values are the BsonValue instances taken from each element.
        /// </summary>
        public async Task<DataTable> GetTableAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex = 0, int pagesize = 0)
        {
            var response = await GetListAsync<object>(connection, tablename, expression, parameters, pageindex, pagesize);

            DataTable dt = new DataTable();

            foreach (var row in response)
            {
                var bsonresponse = row.ToBsonDocument();
                foreach (var elm in bsonresponse.Elements)
                {
                    if (!dt.Columns.Contains(elm.Name))
                    {
                        dt.Columns.Add(new DataColumn(elm.Name));
                    }
                }
                DataRow dr = dt.NewRow();
                foreach (var elm in bsonresponse.Elements)
                {
                    dr[elm.Name] = elm.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Goes through GetJsonAsync with page 0 and size 0, so all matches are read with only the
        /// listed fields projected. The JSON text is parsed back into ExpandoObjects before the
        /// table is built the same way as the other overload.
        /// </summary>
        public async Task<DataTable> GetTableAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, List<string> columns)
        {
            var response = await GetJsonAsync(connection, tablename, expression, parameters, 0, 0, columns);

            var result = Ellano.Core.Helpers.JsonHelper.DeserializeJson<List<System.Dynamic.ExpandoObject>>(response.Data);
            DataTable dt = new DataTable();
            foreach (var row in result)
            {
                var bsonresponse = row.ToBsonDocument();
                foreach (var elm in bsonresponse.Elements)
                {
                    if (!dt.Columns.Contains(elm.Name))
                    {
                        dt.Columns.Add(new DataColumn(elm.Name));
                    }
                }
                DataRow dr = dt.NewRow();
                foreach (var elm in bsonresponse.Elements)
                {
                    dr[elm.Name] = elm.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public async Task<Json> GetJsonAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns)
        {
            // A null sortlist means no sort is applied downstream, which differs from the typed
            // list methods and their createddate default.
            return await GetJsonAsync(connection, tablename, expression, parameters, pageindex, pagesize, Columns, null);
        }
        public async Task<Json> GetJsonAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            string filter = string.Empty;
            // Renders with the instance Dialect field, unlike the list methods, which create a
            // fresh NoSqlDialect.
            if (expression!=null) filter = expression.ToString(this.Dialect);
            
            return await _GetJsonAsync(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);

        }
        public async Task<Json> GetJsonAsync(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            return await _GetJsonAsync(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        /// <summary>
        /// Accepts a raw JSON filter and an expression together. If only one is present it is used
        /// alone; if both are present they are combined with a logical AND into one filter.
        /// </summary>
        public async Task<Json> GetJsonAsync(ConnectionInfo connection, string tablename, string filter, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
             
            FilterDefinition<object> _filter = FilterDefinition<object>.Empty;
            if (string.IsNullOrEmpty(filter)==false)
            {                
                _filter = new JsonFilterDefinition<object>(filter);               
            }
            if (expression != null)
            {
                string expfilter = expression.ToString(this.Dialect);
                _filter = (_filter == FilterDefinition<object>.Empty) ? new JsonFilterDefinition<object>(expfilter) : _filter & new JsonFilterDefinition<object>(expfilter);
            }
            return await this._GetJsonAsync(connection, tablename, _filter, parameters, pageindex, pagesize, Columns, sortlist);


        }
        async Task<Json> _GetJsonAsync(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            return await this._GetJsonAsync<object>(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);
      
        }
        /// <summary>
        /// Turns a non-empty filter string into a JSON filter definition. An empty string keeps the
        /// Empty filter, which matches all documents.
        /// </summary>
        async Task<Json> _GetJsonAsync<T>(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            FilterDefinition<T> _filter = FilterDefinition<T>.Empty;
            if (string.IsNullOrEmpty(filter) == false) _filter = new JsonFilterDefinition<T>(filter);
            return await this._GetJsonAsync<T>(connection, tablename, _filter, parameters, pageindex, pagesize, Columns, sortlist);

        }
        /// <summary>
        /// Shared core of the async JSON path. It counts matches, finds one page with an optional
        /// sort and projection, and serializes that page with System.Text.Json.
        /// </summary>
        async Task<Json> _GetJsonAsync<T>(ConnectionInfo connection, string tablename, FilterDefinition<T> _filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            var collection = GetCollection<T>(connection.DatabaseId, tablename);

            // The count uses the filter alone and ignores skip and limit. For example, with 45
            // matches, pageindex 1 and pagesize 20, Count is 45 while Data holds documents 21 to
            // 40. The count runs synchronously inside this async method.
            long totalcount = collection.CountDocuments(_filter);

            FindOptions<T> findoptions = new FindOptions<T> { Skip = pageindex * pagesize };
            // The sort list is rendered to a JSON string and assigned to Sort; the driver accepts
            // the string as a sort definition. With no list, no sort is sent and the server
            // decides the order.
            if (sortlist != null) findoptions.Sort = sortlist.ToString(new NoSqlDialect());
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            // Builds an inclusion projection with each listed field set to 1. In MongoDB, _id is
            // still returned unless it is excluded explicitly.
            if (Columns != null && Columns.Count > 0)
            {
                var projection = new BsonDocument();
                foreach (var _c in Columns)
                {
                    projection[_c] = 1;
                }
                findoptions.Projection = new BsonDocumentProjectionDefinition<T, T>(projection);
            }


            List<T> items = new List<T>();
            using (var cursor = await collection.FindAsync(_filter, findoptions))
            {
                while (await cursor.MoveNextAsync())
                {
                    foreach (var item in cursor.Current)
                    {
                        items.Add(item);
                    }
                }
            }
            // Properties with null values and read-only properties are left out of the serialized
            // JSON.
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IgnoreNullValues = true;
            options.IgnoreReadOnlyProperties = true;

            Json result = new Json()
            {
                Count = totalcount,
                Data = JsonSerializer.Serialize(items, options)
            };

            return result;


        }
        /// <summary>
        /// Generates a new ObjectId, stores its string form under both "_id" and pkcolumn, and
        /// inserts the dictionary as a BSON document. The caller's dictionary is mutated, and that
        /// same dictionary is returned on success. On any exception it returns null.
        /// </summary>
        public async Task<object> InsertAsync(ConnectionInfo connection, string tablename, string pkcolumn, IDictionary<string, object> dict)
        {
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                string pkid = ObjectId.GenerateNewId().ToString();
                // Add throws if "_id" is already present. The catch below then returns null, and
                // nothing is inserted.
                dict.Add("_id", pkid);
                // If pkcolumn is "_id" itself, this rewrites the same value, and the document
                // carries the key once.
                dict[pkcolumn] = pkid;
                dict = SerializedDictionary(dict);
                await colllection.InsertOneAsync(dict.ToBsonDocument(), null, default);
                result = dict;
            }
            catch (Exception ex)
            {

            }
            return result;
        }
        /// <summary>
        /// Returns null without touching the database when expression is null. If the expression
        /// renders to an empty string, the Empty filter matches any document and the first one
        /// found is updated.
        /// </summary>
        public async Task<object> UpdateAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, IDictionary<string, object> dict)
        {

            if (expression == null) return null;
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                var filter = FilterDefinition<BsonDocument>.Empty;
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);

                UpdateDefinition<BsonDocument> update;
                // Every update sets statusid to 1 first, then adds a Set for each dictionary entry
                // after latid and lngid are converted.
                update = Builders<BsonDocument>.Update.Set("statusid", 1);
                dict = SerializedDictionary(dict);
                foreach (var item in dict)
                {
                    update = update.Set(item.Key, item.Value);
                }

                // Changes at most one matching document.
                await colllection.FindOneAndUpdateAsync(filter, update);
                // Returns the update values as a BsonDocument whether or not a document matched.
                // Any exception leads to a null return instead.
                result = dict.ToBsonDocument();

            }
            catch (Exception ex)
            {

            }
            return result;

        }
        /// <summary>
        /// Same filter and update rules as UpdateAsync, but every matching document is changed. For
        /// example, a filter matching 3 documents sets statusid to 1 plus the supplied fields on
        /// all 3.
        /// </summary>
        public async Task<object> UpdateManyAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, IDictionary<string, object> dict)
        {

            if (expression == null) return null;
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                var filter = FilterDefinition<BsonDocument>.Empty;
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
                UpdateDefinition<BsonDocument> update;
                update = Builders<BsonDocument>.Update.Set("statusid", 1);
                dict = SerializedDictionary(dict);
                foreach (var item in dict)
                {
                    update = update.Set(item.Key, item.Value);
                }
                await colllection.UpdateManyAsync(filter, update);
                result = dict.ToBsonDocument();

            }
            catch (Exception ex)
            {

            }
            return result;

        }
        /// <summary>
        /// Does nothing when expression is null. Otherwise it deletes at most one document; an
        /// empty rendering gives the Empty filter, so whichever document the server finds first is
        /// removed.
        /// </summary>
        public async Task DeleteAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression)
        {
            if (expression == null) return;
            var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);

            var filter = FilterDefinition<BsonDocument>.Empty;
            var cr = expression.ToString(new NoSqlDialect());
            if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);

            await colllection.DeleteOneAsync(filter, default);
        }
        /// <summary>
        /// expression must not be null here, because it is rendered without a check. An empty
        /// rendering counts every document in the collection.
        /// </summary>
        public async Task<long> CountAsync(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression)
        {
            var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);

            var filter = FilterDefinition<BsonDocument>.Empty;
            var cr = expression.ToString(new NoSqlDialect());
            if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
            return await colllection.CountDocumentsAsync(filter);
        }
        /// <summary>
        /// Converts each row into a document keyed by column name, with DBNull values written as
        /// empty strings. All rows are then inserted in one batch.
        /// </summary>
        public async Task SaveDataTableToCollectionAsync(ConnectionInfo connection, DataTable dt, string tablename)
        {
            var database = GetMongoDb(connection.DatabaseId);
            // Uses tablename exactly as given, without the lowercasing that GetCollection applies.
            var collection = database.GetCollection<BsonDocument>(tablename);
            var batch = new List<BsonDocument>();
            foreach (DataRow dr in dt.Rows)
            {
                var dictionary = dr.Table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName, col => dr[col.ColumnName] == DBNull.Value ? string.Empty : dr[col.ColumnName]);
                batch.Add(new BsonDocument(dictionary));
            }
            await collection.InsertManyAsync(batch);
        }
        /// <summary>
        /// Returns before connecting when the list is empty. Otherwise each object is converted
        /// with ToBsonDocument and the whole list is inserted in one batch, into a collection named
        /// exactly as tablename.
        /// </summary>
        public async Task SaveObjectsToCollectionAsync<T>(ConnectionInfo connection, List<T> obj, string tablename)
        {
            if (obj.Count() == 0)
            {
                return;
            }

            var database = GetMongoDb(connection.DatabaseId);
            var collection = database.GetCollection<BsonDocument>(tablename);
            var batch = new List<BsonDocument>();

            foreach (T dr in obj)
            {
                var dictionary = dr.ToBsonDocument();
                batch.Add(new BsonDocument(dictionary));
            }
            await collection.InsertManyAsync(batch);
        }
        /// <summary>
        /// Renders the expression to a JSON string, which the driver accepts as a filter, and
        /// deletes every matching document. The collection name is not lowercased here.
        /// </summary>
        public async Task DeleteObjectsFromCollectionAsync(ConnectionInfo connection, Ellano.Data.Expressions.Exp filter, string tablename)
        {
            var database = GetMongoDb(connection.DatabaseId);

            var collection = database.GetCollection<BsonDocument>(tablename);

            await collection.DeleteManyAsync(filter.ToString(new NoSqlDialect()));
        }
        /// <summary>
        /// Blocking counterpart of GetAsync. It reads page 0 with size 1 under createddate
        /// descending and returns the newest match, or default(T) when nothing matches.
        /// </summary>
        public T Get<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters)
        {
            T result = default;
            var response = GetList<T>(connection, tablename, expression, parameters, 0, 1);
            if (response != null && response.Count > 0)
                result = response[0];
            return result;
        }
        public List<T> GetList<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters)
        {
            return GetList<T>(connection, tablename, expression, parameters, 0, 0);
        }
        /// <summary>
        /// Blocking counterpart of the paged GetListAsync, with the same filter, createddate
        /// descending sort and paging rules.
        /// </summary>
        public List<T> GetList<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize)
        {
            var collection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
            var filter = FilterDefinition<BsonDocument>.Empty;
            if (expression != null)
            {
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false)
                    filter = new JsonFilterDefinition<BsonDocument>(cr);
            }

            SortDefinition<BsonDocument> sort = Builders<BsonDocument>.Sort.Descending("createddate");
            FindOptions<BsonDocument> findoptions = new FindOptions<BsonDocument> { Sort = sort, Skip = pageindex * pagesize };
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            // Blocks on the find task with Result, then drains the cursor into a list.
            List<BsonDocument> documentsList = collection.FindAsync<BsonDocument>(filter, findoptions, default).Result.ToList();
            return this.GetSerialized<T>(documentsList);
        }
        /// <summary>
        /// Unlike the async overload, a non-null SortList is rendered whole through its own
        /// ToString rather than reduced to its first entry. Only null falls back to createddate
        /// descending.
        /// </summary>
        public List<T> GetList<T>(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, SortList sortlist)
        {
            var collection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
            var filter = FilterDefinition<BsonDocument>.Empty;
            if (expression != null)
            {
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
            }

            FindOptions<BsonDocument> findoptions = new FindOptions<BsonDocument> { Skip = pageindex * pagesize };
            if (sortlist != null)
                findoptions.Sort = sortlist.ToString(new NoSqlDialect());
            else
                findoptions.Sort = Builders<BsonDocument>.Sort.Descending("createddate");
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            List<BsonDocument> documentsList = collection.FindAsync<BsonDocument>(filter, findoptions, default).Result.ToList();
            return this.GetSerialized<T>(documentsList);
        }
        public Json GetJson(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns)
        {
            return GetJson(connection, tablename, expression, parameters, pageindex, pagesize, Columns, null);
        }
        /// <summary>
        /// Renders the expression with a fresh NoSqlDialect, then follows the same path as the
        /// string-filter overloads.
        /// </summary>
        public Json GetJson(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            string filter = string.Empty;
            if (expression != null) filter = expression.ToString(new NoSqlDialect());

            return _GetJson(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        /// <summary>
        /// Combines a raw JSON filter and an expression the same way as its async counterpart: each
        /// alone is used as is, and both together are joined with a logical AND.
        /// </summary>
        public Json GetJson(ConnectionInfo connection, string tablename, string filter, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            FilterDefinition<object> _filter = FilterDefinition<object>.Empty;
            if (string.IsNullOrEmpty(filter) == false)
            {
                _filter = new JsonFilterDefinition<object>(filter);
            }
            if (expression != null)
            {
                string expfilter = expression.ToString(new NoSqlDialect());
                _filter = (_filter == FilterDefinition<object>.Empty) ? new JsonFilterDefinition<object>(expfilter) : _filter & new JsonFilterDefinition<object>(expfilter);
            }
            return this._GetJson<object>(connection, tablename, _filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        public Json GetJson(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            return _GetJson(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        Json _GetJson(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            return this._GetJson<object>(connection, tablename, filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        Json _GetJson<T>(ConnectionInfo connection, string tablename, string filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            FilterDefinition<T> _filter = FilterDefinition<T>.Empty;
            if (string.IsNullOrEmpty(filter) == false) _filter = new JsonFilterDefinition<T>(filter);
            return this._GetJson<T>(connection, tablename, _filter, parameters, pageindex, pagesize, Columns, sortlist);
        }
        /// <summary>
        /// Blocking core of the JSON path. Count covers every match while Data holds only the
        /// requested page, serialized with null and read-only properties left out.
        /// </summary>
        Json _GetJson<T>(ConnectionInfo connection, string tablename, FilterDefinition<T> _filter, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist)
        {
            var collection = GetCollection<T>(connection.DatabaseId, tablename);

            long totalcount = collection.CountDocuments(_filter);

            FindOptions<T> findoptions = new FindOptions<T> { Skip = pageindex * pagesize };
            if (sortlist != null) findoptions.Sort = sortlist.ToString(new NoSqlDialect());
            if (pagesize != 0)
            {
                findoptions.Limit = pagesize;
            }
            if (Columns != null && Columns.Count > 0)
            {
                var projection = new BsonDocument();
                foreach (var _c in Columns)
                {
                    projection[_c] = 1;
                }
                findoptions.Projection = new BsonDocumentProjectionDefinition<T, T>(projection);
            }

            // Blocks on the find task and materializes the whole page into a list.
            List<T> items = collection.FindAsync(_filter, findoptions).Result.ToList();
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IgnoreNullValues = true;
            options.IgnoreReadOnlyProperties = true;

            Json result = new Json()
            {
                Count = totalcount,
                Data = JsonSerializer.Serialize(items, options)
            };

            return result;
        }
        /// <summary>
        /// Blocking count over the rendered filter. expression must be non-null, and an empty
        /// rendering counts every document.
        /// </summary>
        public long Count(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression)
        {
            var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);

            var filter = FilterDefinition<BsonDocument>.Empty;
            var cr = expression.ToString(new NoSqlDialect());
            if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
            return colllection.CountDocuments(filter);
        }
        /// <summary>
        /// Reads every match without paging through GetList, under createddate descending. It
        /// builds the table by taking the union of element names as columns, so fields a row lacks
        /// stay DBNull.
        /// </summary>
        public DataTable GetTable(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters)
        {
            var response = GetList<object>(connection, tablename, expression, parameters);

            DataTable dt = new DataTable();

            foreach (var row in response)
            {
                var bsonresponse = row.ToBsonDocument();
                foreach (var elm in bsonresponse.Elements)
                {
                    if (!dt.Columns.Contains(elm.Name))
                    {
                        dt.Columns.Add(new DataColumn(elm.Name));
                    }
                }
                DataRow dr = dt.NewRow();
                foreach (var elm in bsonresponse.Elements)
                {
                    dr[elm.Name] = elm.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Projects only the listed fields through GetJson over all matches, parses the JSON back
        /// into ExpandoObjects, and builds the table from their elements.
        /// </summary>
        public DataTable GetTable(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, List<Parameter> parameters, List<string> columns)
        {
            var response = GetJson(connection, tablename, expression, parameters, 0, 0, columns);

            var result = Ellano.Core.Helpers.JsonHelper.DeserializeJson<List<System.Dynamic.ExpandoObject>>(response.Data);
            DataTable dt = new DataTable();
            foreach (var row in result)
            {
                var bsonresponse = row.ToBsonDocument();
                foreach (var elm in bsonresponse.Elements)
                {
                    if (!dt.Columns.Contains(elm.Name))
                    {
                        dt.Columns.Add(new DataColumn(elm.Name));
                    }
                }
                DataRow dr = dt.NewRow();
                foreach (var elm in bsonresponse.Elements)
                {
                    dr[elm.Name] = elm.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Blocking counterpart of InsertAsync. It writes the same ObjectId string to "_id" and
        /// pkcolumn, mutates the caller's dictionary, and returns null on any exception, including
        /// a duplicate "_id" key.
        /// </summary>
        public object Insert(ConnectionInfo connection, string tablename, string pkcolumn, IDictionary<string, object> dict)
        {
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                string pkid = ObjectId.GenerateNewId().ToString();
                dict.Add("_id", pkid);
                dict[pkcolumn] = pkid;
                dict = SerializedDictionary(dict);
                colllection.InsertOne(dict.ToBsonDocument(), null, default);
                result = dict;
            }
            catch (Exception ex)
            {

            }
            return result;
        }
        /// <summary>
        /// Blocking single-document update. A null expression returns null, statusid is always set
        /// to 1, and the update values come back as a BsonDocument whether or not a document
        /// matched.
        /// </summary>
        public object Update(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, IDictionary<string, object> dict)
        {
            if (expression == null) return null;
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                var filter = FilterDefinition<BsonDocument>.Empty;
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);

                UpdateDefinition<BsonDocument> update;
                update = Builders<BsonDocument>.Update.Set("statusid", 1);
                dict = SerializedDictionary(dict);
                foreach (var item in dict)
                {
                    update = update.Set(item.Key, item.Value);
                }

                colllection.FindOneAndUpdate(filter, update);
                result = dict.ToBsonDocument();
            }
            catch (Exception ex)
            {

            }
            return result;
        }
        /// <summary>
        /// Blocking multi-document update with the same rules as Update, applied to every match.
        /// </summary>
        public object UpdateMany(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression, IDictionary<string, object> dict)
        {
            if (expression == null) return null;
            object result = null;
            try
            {
                var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);
                var filter = FilterDefinition<BsonDocument>.Empty;
                var cr = expression.ToString(new NoSqlDialect());
                if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);
                UpdateDefinition<BsonDocument> update;
                update = Builders<BsonDocument>.Update.Set("statusid", 1);
                dict = SerializedDictionary(dict);
                foreach (var item in dict)
                {
                    update = update.Set(item.Key, item.Value);
                }
                colllection.UpdateMany(filter, update);
                result = dict.ToBsonDocument();
            }
            catch (Exception ex)
            {

            }
            return result;
        }
        /// <summary>
        /// Blocking counterpart of DeleteAsync. It removes at most one document and does nothing
        /// for a null expression.
        /// </summary>
        public void Delete(ConnectionInfo connection, string tablename, Ellano.Data.Expressions.Exp expression)
        {
            if (expression == null) return;
            var colllection = GetCollection<BsonDocument>(connection.DatabaseId, tablename);

            var filter = FilterDefinition<BsonDocument>.Empty;
            var cr = expression.ToString(new NoSqlDialect());
            if (string.IsNullOrEmpty(cr) == false) filter = new JsonFilterDefinition<BsonDocument>(cr);

            colllection.DeleteOne(filter, default);
        }
        /// <summary>
        /// Blocking counterpart of SaveDataTableToCollectionAsync. DBNull cells become empty
        /// strings, and the collection name is used without lowercasing.
        /// </summary>
        public void SaveDataTableToCollection(ConnectionInfo connection, DataTable dt, string tablename)
        {
            var database = GetMongoDb(connection.DatabaseId);
            var collection = database.GetCollection<BsonDocument>(tablename);
            var batch = new List<BsonDocument>();
            foreach (DataRow dr in dt.Rows)
            {
                var dictionary = dr.Table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName, col => dr[col.ColumnName] == DBNull.Value ? string.Empty : dr[col.ColumnName]);
                batch.Add(new BsonDocument(dictionary));
            }
            collection.InsertMany(batch);
        }
        public void SaveObjectsToCollection<T>(ConnectionInfo connection, List<T> obj, string tablename)
        {
            var database = GetMongoDb(connection.DatabaseId);
            var collection = database.GetCollection<BsonDocument>(tablename);
            var batch = new List<BsonDocument>();

            foreach (T dr in obj)
            {
                var dictionary = dr.ToBsonDocument();
                batch.Add(new BsonDocument(dictionary));
            }
            // Stops before InsertMany when the list produced no documents. The effect matches the
            // early return in the async form, but the database is resolved first.
            if (batch.Count == 0)
            {
                return;
            }
            collection.InsertMany(batch);
        }
        /// <summary>
        /// Deletes every document matching the rendered expression, in a collection named exactly
        /// as tablename.
        /// </summary>
        public void DeleteObjectsFromCollection(ConnectionInfo connection, Ellano.Data.Expressions.Exp filter, string tablename)
        {
            var database = GetMongoDb(connection.DatabaseId);

            var collection = database.GetCollection<BsonDocument>(tablename);

            collection.DeleteMany(filter.ToString(new NoSqlDialect()));
        }
    }
}
