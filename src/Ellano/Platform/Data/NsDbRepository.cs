/*
 * Maps repository calls onto an INsDbContext, turning entity types and requests into table names,
 * key expressions and per-tenant connection settings. Each operation first builds a ConnectionInfo
 * from the request through GetConnection and then calls the matching context method; typed reads
 * and deletes create a throwaway instance of the entity type only to read its table and
 * primary-key metadata. Saves flatten an entity into a dictionary, stamp audit columns in
 * SetDefaultValues, strip the double-underscore marker keys, and then choose insert or update from
 * the new-entity flag and the key value. SQL, DDL and procedure calls are not supported and throw.
 * Each synchronous method has an async twin that takes the same steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Security.Principal;

namespace Ellano.Platform.Data
{
    public class NsDbRepository : IRepository, IResolvable
    {
        /// <summary>
        /// The store that all reads, writes and deletes are sent to; it is set once, by one of the
        /// two constructors.
        /// </summary>
        private readonly INsDbContext _dbContext = null;
        /// <summary>
        /// Parameterless form that obtains the context from the DependencyConfig container.
        /// </summary>
        public NsDbRepository()
        {
            _dbContext = DependencyConfig.Resolve<INsDbContext>();
        }

        /// <summary>
        /// Takes the context directly, for example when a caller supplies its own instance.
        /// </summary>
        public NsDbRepository(INsDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Looks up one row of T whose primary-key column equals Id and returns default(T) when the
        /// context finds nothing; the request contributes only its connection settings, not its
        /// filter or sort.
        /// </summary>
        public T Get<T>(SelectRequest request, object Id) where T : Entity
        {
            T result = default(T);

            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            // T is created only to read __TableName and __PkColumn, so T needs a public
            // parameterless constructor or this call throws.
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;

            if (entity != null)
            {
                result = _dbContext.Get<T>(connection, entity.__TableName, Exp.Eq(entity.__PkColumn, Id), new List<Ellano.Data.Parameter>());
            }

            // These calls run after the query whether or not a row came back, and always pass null
            // to the request's Filter and SortBy.
            request.Filter(null);
            request.SortBy(null);

            return result;
        }

        public async Task<T> GetAsync<T>(SelectRequest request, object Id) where T : Entity
        {
            T result = default(T);

            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;

            if (entity != null)
            {
                result = await _dbContext.GetAsync<T>(connection, entity.__TableName, Exp.Eq(entity.__PkColumn, Id), new List<Ellano.Data.Parameter>());
            }

            request.Filter(null);
            request.SortBy(null);

            return result;
        }

        /// <summary>
        /// Reads a page of T rows, using the filter, page index, page size and sort list held in
        /// the request's settings.
        /// </summary>
        public List<T> GetList<T>(SelectRequest request) where T : Entity
        {
            List<T> result = null;

            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;
            SelectSettings settings = request.GetSettings();
            SortList sortlist = settings.SortBy;

            if (entity != null)
            {
                // No bound parameters are passed; all conditions come from the settings' filter
                // expression.
                result = _dbContext.GetList<T>(connection, entity.__TableName, request.GetSettings().Filter,new List<Ellano.Data.Parameter>(), settings.PageIndex, settings.PageSize, sortlist);
            }

            request.Filter(null);
            request.SortBy(null);

            return result;
        }

        public async Task<List<T>> GetListAsync<T>(SelectRequest request) where T : Entity
        {
            List<T> result = null;

            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;
            SelectSettings settings = request.GetSettings();
            SortList sortlist = settings.SortBy;

            if (entity != null)
            {
                result = await _dbContext.GetListAsync<T>(connection, entity.__TableName,request.GetSettings().Filter, new List<Ellano.Data.Parameter>(), settings.PageIndex, settings.PageSize, sortlist);
            }

            request.Filter(null);
            request.SortBy(null);

            return result;
        }

        /// <summary>
        /// Returns rows as JSON for a table named in the options rather than derived from an entity
        /// type, so it works for tables without an entity class.
        /// </summary>
        public Ellano.Data.Json GetList(SelectRequest request, GetOptions options)
        {
            Ellano.Data.ConnectionInfo connection = GetConnection(request);

            string tablename = options.TableName;
            Ellano.Data.Json result = new Ellano.Data.Json(){Data=""};
            // The options filter and the request filter are both handed to the context, along with
            // the column list and paging from the options and the sort from the request settings;
            // the initial empty Json is replaced by this result.
            result = _dbContext.GetJson(connection, tablename, options.Filter, request.Filter(), null, options.PageIndex, options.PageSize, options.Columns,request.GetSettings().SortBy);

            request.Filter(null);
            request.SortBy(null);
            // The options filter is nulled too, so a reused GetOptions object does not carry this
            // filter into the next call.
            options.Filter = null;

            return result;
        }

        public async Task<Ellano.Data.Json> GetListAsync(SelectRequest request, GetOptions options)
        {
            Ellano.Data.ConnectionInfo connection = GetConnection(request);

            string tablename = options.TableName;
            Ellano.Data.Json result = new Ellano.Data.Json(){Data=""};
            result = await _dbContext.GetJsonAsync(connection, tablename, options.Filter, request.Filter(), null, options.PageIndex, options.PageSize, options.Columns,request.GetSettings().SortBy);

            request.Filter(null);
            request.SortBy(null);
            options.Filter = null;

            return result;
        }

        /// <summary>
        /// Writes an entity through Save(request, options, dict) and, for a new entity, copies the
        /// generated key back onto it.
        /// </summary>
        public ActionResponse<T> Save<T>(ActionRequest request, T entity) where T : IEntity
        {
            Entity ent = entity as Entity;
            IDictionary<string, object> dict = ent.ToDictionary();
            // Adds audit columns and removes every key beginning with "__", as long as the
            // dictionary holds both "__Id" and "__IsNewEntity".
            dict = SetDefaultValues(request, dict);

            EntityOptions options = new EntityOptions()
            {
                IsIdentity = entity.__IsIdentity,
                IsNewEntity = entity.__IsNewEntity,
                TableName = entity.__TableName,
                PkColumn = entity.__PkColumn
            };

            if (entity.__IsNewEntity == false)
            {
                // For an existing entity the key is read by reflection from the property named
                // after the key column, then dropped from the values so the update does not write
                // the key column itself.
                options.Id = entity.GetType().GetProperty(entity.__PkColumn).GetValue(entity);
                if (dict.ContainsKey(entity.__PkColumn)) dict.Remove(entity.__PkColumn);
            }

            ActionResponse res = Save(request, options, dict);
            // A null result from the inner save becomes a "417" error and the entity is left
            // unchanged.
            if (res.Result == null) return ActionResponse<T>.CreateErrorResponse("417", "Failed");

            if (entity.__IsNewEntity == true)
            {
                // An insert is expected to return a dictionary holding the key column; any other
                // result type skips the write-back and still reports success.
                var _result = res.Result as Dictionary<string, object>;
                if (_result != null)
                {
                    entity.GetType().GetProperty("__Id").SetValue(entity, _result[entity.__PkColumn]);
                    // The new key is written both to __Id and to the key property, so a later save
                    // of the same object sees the key and its own key column agree.
                    entity.GetType().GetProperty(entity.__PkColumn).SetValue(entity, _result[entity.__PkColumn]);
                }
            }
            // Success is returned only after the inner save has reported success.
            return ActionResponse<T>.CreateSuccessResponse("Success", entity);
        }

        public async Task<ActionResponse<T>> SaveAsync<T>(ActionRequest request, T entity) where T : IEntity
        {
            Entity ent = entity as Entity;
            IDictionary<string, object> dict = ent.ToDictionary();
            dict = SetDefaultValues(request, dict);

            EntityOptions options = new EntityOptions()
            {
                IsIdentity = entity.__IsIdentity,
                IsNewEntity = entity.__IsNewEntity,
                TableName = entity.__TableName,
                PkColumn = entity.__PkColumn
            };

            if (entity.__IsNewEntity == false)
            {
                options.Id = entity.GetType().GetProperty(entity.__PkColumn).GetValue(entity);
                if (dict.ContainsKey(entity.__PkColumn)) dict.Remove(entity.__PkColumn);
            }

            ActionResponse res = await SaveAsync(request, options, dict);
            if (res.Result == null) return ActionResponse<T>.CreateErrorResponse("417", "Failed");

            if (entity.__IsNewEntity == true)
            {
                var _result = res.Result as Dictionary<string, object>;
                if (_result != null)
                {
                    entity.GetType().GetProperty("__Id").SetValue(entity, _result[entity.__PkColumn]);
                    entity.GetType().GetProperty(entity.__PkColumn).SetValue(entity, _result[entity.__PkColumn]);
                }
            }

            return ActionResponse<T>.CreateSuccessResponse("Success", entity);
        }
        /// <summary>
        /// Chooses insert only when the entity is flagged new and no Id is given; otherwise it
        /// updates the row whose key column equals options.Id. With IsNewEntity true and Id 5, for
        /// example, the row with key 5 is updated.
        /// </summary>
        public ActionResponse Save(ActionRequest request, EntityOptions options, IDictionary<string, object> dict)
        {
            object _result = null;

            ConnectionInfo connection = GetConnection(request);

            if (options.IsNewEntity == true && options.Id == null)
            {
                _result = _dbContext.Insert(connection, options.TableName, options.PkColumn, dict);
            }
            else
            {
                _result = _dbContext.Update(connection, options.TableName, Ellano.Data.Expressions.Exp.Eq(options.PkColumn, options.Id), dict);
            }

            // A null result from the context becomes a "417" failure; any other value is returned
            // as the success payload.
            return _result == null ? ActionResponse.CreateErrorResponse("417", "Failed") : ActionResponse.CreateSuccessResponse("Success", _result);
        }

        public async Task<ActionResponse> SaveAsync(ActionRequest request, EntityOptions options, IDictionary<string, object> dict)
        {
            ConnectionInfo connection = GetConnection(request);

            object _result = null;
            if (options.IsNewEntity == true && options.Id == null)
            {
                _result = await _dbContext.InsertAsync(connection, options.TableName, options.PkColumn, dict);
            }
            else
            {
                _result = await _dbContext.UpdateAsync(connection, options.TableName, Ellano.Data.Expressions.Exp.Eq(options.PkColumn, options.Id), dict);
            }

            return _result == null ? ActionResponse.CreateErrorResponse("417", "Failed") : ActionResponse.CreateSuccessResponse("Success", _result);
        }

        /// <summary>
        /// Applies the same values to every row of the named table that matches the expression,
        /// without any audit-column handling.
        /// </summary>
        public ActionResponse UpdateMany(ActionRequest request, string tablename, Exp expression, IDictionary<string, object> dict)
        {
            object _result = null;

            ConnectionInfo connection = GetConnection(request);
            _result = _dbContext.UpdateMany(connection, tablename, expression, dict);

            return _result == null ? ActionResponse.CreateErrorResponse("417", "Failed") : ActionResponse.CreateSuccessResponse("Success", _result);
        }

        public async Task<ActionResponse> UpdateManyAsync(ActionRequest request, string tablename, Exp expression, IDictionary<string, object> dict)
        {
            object _result = await _dbContext.UpdateManyAsync(GetConnection(request), tablename, expression, dict);

            return _result == null ? ActionResponse.CreateErrorResponse("417", "Failed") : ActionResponse.CreateSuccessResponse("Success", _result);
        }

        /// <summary>
        /// Statement execution does not apply here: every Execute, ExecuteScalar and
        /// ExecuteProcedure overload, sync or async, throws InvalidOperationException.
        /// </summary>
        public ActionResponse Execute(ActionRequest request, IDmlQuery dmlQuery)
        {
            throw new InvalidOperationException();
        }

        public ActionResponse ExecuteProcedure(ActionRequest request, string ProcedureName, List<Ellano.Data.Parameter> parameters)
        {
            throw new InvalidOperationException();
        }

        // SQL statements and procedures have no meaning on the document store, as Execute above.
        public Task<ActionResponse> ExecuteAsync(ActionRequest request, IDmlQuery dmlQuery) => throw new InvalidOperationException();

        public ActionResponse Execute(ActionRequest request, IDdlQuery ddlQuery) => throw new InvalidOperationException();

        /// <summary>
        /// Because these Task-returning members are not async, the exception is thrown at the call
        /// itself rather than stored in a returned Task.
        /// </summary>
        public Task<ActionResponse> ExecuteAsync(ActionRequest request, IDdlQuery ddlQuery) => throw new InvalidOperationException();

        public Task<ActionResponse> ExecuteProcedureAsync(ActionRequest request, string ProcedureName, List<Ellano.Data.Parameter> parameters) => throw new InvalidOperationException();

        public ActionResponse ExecuteScalar(ActionRequest request, IDmlQuery dmlQuery) => throw new InvalidOperationException();

        public Task<ActionResponse> ExecuteScalarAsync(ActionRequest request, IDmlQuery dmlQuery) => throw new InvalidOperationException();

        /// <summary>
        /// Deletes the row whose key column equals Options.Id and reports success whatever the
        /// context does with it; only an exception from the context stops the success response.
        /// </summary>
        public ActionResponse Delete(ActionRequest request, EntityOptions Options)
        {
            _dbContext.Delete(GetConnection(request), Options.TableName, Exp.Eq(Options.PkColumn, Options.Id));
            return ActionResponse.CreateSuccessResponse("Deleted Successfully !");
        }

        public async Task<ActionResponse> DeleteAsync(ActionRequest request, EntityOptions Options)
        {
            await _dbContext.DeleteAsync(GetConnection(request), Options.TableName, Exp.Eq(Options.PkColumn, Options.Id));
            return ActionResponse.CreateSuccessResponse("Deleted Successfully !");
        }

        /// <summary>
        /// Deletes by key for an entity type, using a new T only to find the table and key column;
        /// success is reported even if no row matched.
        /// </summary>
        public ActionResponse Delete<T>(ActionRequest request, object Id) where T : Entity
        {
            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;

            if (entity != null)
            {
                _dbContext.Delete(connection, entity.__TableName, Exp.Eq(entity.__PkColumn, Id));
            }
            return ActionResponse.CreateSuccessResponse("Deleted Successfully !");
        }

        public async Task<ActionResponse> DeleteAsync<T>(ActionRequest request, object Id) where T : Entity
        {
            Ellano.Data.ConnectionInfo connection = GetConnection(request);
            object obj = Activator.CreateInstance(typeof(T));
            IEntity entity = (IEntity)obj;

            if (entity != null)
            {
                await _dbContext.DeleteAsync(connection, entity.__TableName, Ellano.Data.Expressions.Exp.Eq(entity.__PkColumn, Id));
            }
            return ActionResponse.CreateSuccessResponse("Deleted Successfully !");
        }

        /// <summary>
        /// Picks the database from the caller's tenant, or database "0" for common requests; tenant
        /// 42 gives "42", and any common request gives "0" whatever the tenant. The request's
        /// transaction is passed through, and secure data is on if either the identity or the
        /// request enables it.
        /// </summary>
        private ConnectionInfo GetConnection(Request request)
        {
            string databasId = request.Identity.TenantId.ToString();
            if (request.IsCommonRequest) databasId = "0";

            Ellano.Data.ConnectionInfo connection = new ConnectionInfo()
            {
                DatabaseId = databasId,
                Transaction = request.Transaction,
                IsSecDataEnabled = request.Identity.SecDataEnabled || request.IsSecDataEnabled
            };
            return connection;
        }

        /// <summary>
        /// The dictionary is taken without stripping "__" keys, because the overload below needs
        /// "__Id", "__IsNewEntity" and "__PkColumn" to decide how to fill it.
        /// </summary>
        private IDictionary<string, object> SetDefaultValues(ActionRequest request, ExpandoObject obj)
        {
            IDictionary<string, object> dict = ConvertToDictionary(obj as IDictionary<string, object>, false);
            return SetDefaultValues(request, dict);
        }

        /// <summary>
        /// Fills audit and ownership columns on an entity dictionary, treating it as new when its
        /// key value is null or "__IsNewEntity" is true.
        /// </summary>
        private IDictionary<string, object> SetDefaultValues(ActionRequest request, IDictionary<string, object> dict)
        {
            // Without both marker keys the dictionary is returned as it is, with no audit columns
            // added and no "__" keys removed.
            if (!dict.ContainsKey("__Id") || !dict.ContainsKey("__IsNewEntity")) return dict;



            AppIdentity identity = request.Identity;

            long userid = 0;
            long sourceid = 0;
            decimal lat = default(decimal);
            decimal lng = default(decimal);
            var versionguid = string.Empty;
            DateTime creationDate = DateTime.UtcNow;

            if (identity != null)
            {
                userid = identity.UserId;
                sourceid = identity.SourceId;
                // A latitude or longitude that does not parse leaves the value at 0.
                decimal.TryParse(identity.Latd, out lat);
                decimal.TryParse(identity.LgId, out lng);

                if (dict != null)
                {
                    dict["ipaddress"] = identity.IpAddress;
                    // The tenant is filled from the identity when the column is missing or holds
                    // "0", and a tenant already set to another value is kept.
                    if (!dict.ContainsKey("tenantid") || dict["tenantid"].ToString() == "0") dict["tenantid"] = identity.TenantId;
                }
            }

            if (dict != null)
            {
                // A missing, null or empty "versionGuid" entry gets a fresh GUID; otherwise the
                // existing value is kept and later written under "versionguid" for new rows.
                if (!dict.ContainsKey("versionGuid") || dict["versionGuid"] == null) versionguid = Guid.NewGuid().ToString();
                else if (string.IsNullOrEmpty(dict["versionGuid"].ToString()))
                    versionguid = Guid.NewGuid().ToString();
                else
                    versionguid = dict["versionGuid"].ToString();

                // The "__PkColumn" entry names the key column, and that column's value decides new
                // versus existing.
                var pkColumn = dict["__PkColumn"];
                var id = dict[pkColumn.ToString()];
                // bool.Parse accepts only "True" or "False", ignoring case; any other
                // "__IsNewEntity" text throws FormatException.
                if (id == null || bool.Parse(dict["__IsNewEntity"].ToString()))
                {
                    dict["createdby"] = userid;
                    dict["createddate"] = creationDate;
                    // New rows always start with status 1 and the creation stamp of this call.
                    dict["statusid"] = 1;
                    dict["latid"] = lat;
                    dict["lngid"] = lng;
                    dict["sourceid"] = sourceid;
                    dict["versionguid"] = versionguid;
                    dict["deviceid"] = request.Identity.DeviceId;
                }
                else
                {
                    // For existing rows these creation and ownership columns are removed, so an
                    // update cannot overwrite them with values from the caller.
                    string[] fields = { "createdby", "createddate", "statusid", "latid", "lngid", "sourceid", "versionguid", "deviceid", "tenantid", "ownerid", "remoteid" };
                    foreach (var field in fields)
                    {
                        if (dict.Keys.Contains(field)) dict.Remove(field);
                    }
                }

                // Both new and existing rows get the last-updated stamp; for new rows it equals
                // createddate, since both come from one UtcNow read.
                dict["lastupdatedby"] = userid;
                dict["lastupdateddate"] = creationDate;
            }
            // Removes the "__" marker keys, so what goes to the store holds only real column
            // names.
            dict = ConvertToDictionary(dict);
            return dict;
        }

        private IDictionary<string, object> ConvertToDictionary(IDictionary<string, object> dict)
        {
            return ConvertToDictionary(dict, true);
        }

        private IDictionary<string, object> ConvertToDictionary(ExpandoObject obj)
        {
            IDictionary<string, object> d = obj;
            return ConvertToDictionary(d, true);
        }
        /// <summary>
        /// With excludeIds false, the same dictionary instance is returned. With true, a new
        /// dictionary without keys beginning with "__" is built, so {"__Id":1,"name":"a"} becomes
        /// {"name":"a"}.
        /// </summary>
        private IDictionary<string, object> ConvertToDictionary(IDictionary<string, object> obj, bool excludeIds)
        {
            IDictionary<string, object> d = obj;
            if (!excludeIds)
            {
                return d;
            }
            else
            {
                Dictionary<string, object> t = new Dictionary<string, object>();
                foreach (var item in d)
                {
                    if (!item.Key.StartsWith("__"))
                    {
                        t.Add(item.Key, item.Value);
                    }
                }
                return t;
            }
        }
    }
}
