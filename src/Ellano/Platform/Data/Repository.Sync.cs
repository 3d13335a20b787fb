/*
 * Synchronous half of the repository. Reads build a select over one table, get the rows back as
 * JSON and bind them to entity types. Save either updates or inserts, keeping the prior row's
 * JSON, then works out sync and log statuses, may register followers, and queues an audit entry
 * inside the request's transaction. Entity metadata such as table name, key column and identity
 * flag is read from a throwaway instance made with Activator, so T needs a public parameterless
 * constructor. The Delete and Execute methods send SQL straight to _dbContext over the connection
 * GetConnection picks for the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Entities;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Data
{
    public partial class Repository : IRepository
    {
        /// <summary>
        /// Replaces the request's filter with a primary-key match and returns the first row or
        /// null.
        /// </summary>
        public T Get<T>(SelectRequest request, object Id) where T : Entity
        {
            // The fresh instance is only read for __PkColumn; its field values play no part in the
            // query.
            var entity = Activator.CreateInstance<T>() as IEntity;
            var filter = Exp.Eq(entity.__PkColumn, Id);
            // GetList clears filter and sort after reading them, so the request passed in comes
            // back with neither.
            request.Filter(filter);
            var list = GetList<T>(request);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty list, not null, when no JSON comes back; property names bind
        /// case-insensitively.
        /// </summary>
        public List<T> GetList<T>(SelectRequest request) where T : Entity
        {
            var result = new List<T>();
            var entity = Activator.CreateInstance<T>() as IEntity;
            var json = GetList(request, new GetOptions()
            {
                PkColumn = entity.__PkColumn,
                TableName = entity.__TableName
            });
            // Data is a JSON array of rows. Each row also carries the __Id alias column, which can
            // bind to the entity's __Id property under the case-insensitive option.
            if (!string.IsNullOrEmpty(json.Data))
                result = System.Text.Json.JsonSerializer.Deserialize<List<T>>(json.Data, new System.Text.Json.JsonSerializerOptions{PropertyNameCaseInsensitive=true});
            return result;
        }

        public Json GetList(SelectRequest request, GetOptions options)
        {
            var where = "";
            var parameters = new List<Ellano.Data.Parameter>();
            // A filter equal to Exp.Empty adds no where clause and no parameters, so the query
            // returns every row of the table.
            if (request.Filter() != Exp.Empty)
            {
                where = request.Filter().ToString(_dbContext.Dialect);
                parameters = request.Filter().GetParameters(_dbContext.Dialect);
            }
            // Clears filter and sort on the caller's request, so a reused request is unfiltered
            // afterwards.
            request.Filter(null);
            request.SortBy(null);
            var connection = GetConnection(request);
            // Table and key names go into the SQL text directly; only filter values are bound as
            // parameters.
            string sql = "select " + options.PkColumn + " as __Id, *" + " from " + options.TableName + (where=="" ? "" : " where " + where);
            // For example, PkColumn id, table orders and a filter whose text is status=@p0 give:
            // select id as __Id, * from orders where status=@p0.
            return _dbContext.GetJson(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
        }

        /// <summary>
        /// The value is cast with as, so an IEntity that is not an Entity yields null and the
        /// ToDictionary call then throws.
        /// </summary>
        private IDictionary<string, object> ConvertToDictionary<T>(T entity)
        {
            var data = entity as Entity;
            return data.ToDictionary();
        }

        /// <summary>
        /// Expects the dictionary to carry an "__Id" entry; indexing throws a KeyNotFoundException
        /// without it.
        /// </summary>
        private EntityOptions GetEntityOptions(IEntity entity, IDictionary<string, object> dict)
        {
            var Id = dict["__Id"];
            return new EntityOptions
            {
                Id = Id,
                IsIdentity = entity.__IsIdentity,
                IsNewEntity = entity.__IsNewEntity,
                TableName = entity.__TableName,
                PkColumn = entity.__PkColumn,
                IsExcludeFromAudit = IsExcludeFromAudit(entity)
            };
        }       

        /// <summary>
        /// Followers are registered only when the entity has at least one contact column.
        /// </summary>
        private void SetContactColumns(IEntity entity,EntityOptions options)
        {
            var data = entity as IPermissionEntity;
            if (data != null && data.ContactColumns != null && data.ContactColumns.Count>0)
            {
                options.UserColumns = data.ContactColumns;
            }
        }

        #region 'Push'        
        public ActionResponse<T> Save<T>(ActionRequest request, T entity) where T : IEntity
        {
            // The dictionary supplies both the column values and the __Id that becomes options.Id,
            // which decides between update and insert.
            var dict = ConvertToDictionary(entity);
            var options = GetEntityOptions(entity, dict);
            SetContactColumns(entity,options);
            var response = Save(request, options, dict);
            // Result is the dictionary returned by SetDefaultValues, with _Id added only when the
            // statement returned a non-empty scalar.
            var data = response.Result as Dictionary<string,object>;
            // Fails when the insert returned no id, since "_Id" is set only for a non-empty scalar
            // result.
            if (options.IsNewEntity) entity.GetType().GetProperty("__Id").SetValue(entity, data["_Id"]);
            return ActionResponse<T>.CreateSuccessResponse("Success", entity);
        }

        /// <summary>
        /// Blocking counterpart of SaveAsync; it commits only a transaction it opened itself.
        /// </summary>
        public ActionResponse Save(ActionRequest request, EntityOptions options, IDictionary<string, object> dict)
        {
            // using var disposes the transaction handle when the method exits, including on an
            // exception before the commit. StartedLocal records whether this call opened the
            // transaction.
            using var requestTransaction = request.BeginTransaction();
            // SetDefaultValues may hand back a different dictionary; the statement, _Id, the
            // audit's NewEntity and the response all use the returned one.
            dict = SetDefaultValues(request,dict);
            var query = "";
            List<Ellano.Data.Parameter> pa = null;
            // Convert.ToInt64 turns a null Id into 0, which sends the save down the insert path; a
            // string such as "42" gives 42, and a non-numeric string throws a FormatException.
            var id = Convert.ToInt64(options.Id);
            string oldobj = "";
            var srequest =SelectRequest.FromRequest(request);
            // An id of 0 always takes the insert path, whatever IsNewEntity says.
            if (!options.IsNewEntity && id != 0)
            {
                var getoptions=new GetOptions{TableName=options.TableName,PkColumn = options.PkColumn}; 
                var entityfilter = Exp.Eq(getoptions.PkColumn, id);
                // Filter with an expression returns a request that goes straight into GetList.
                // GetList then clears that filter again, leaving srequest unfiltered for the sync
                // and identity reads below.
                var resultlist = GetList(srequest.Filter(entityfilter),getoptions);
                oldobj=resultlist.Data;
                // Strips the array brackets so the single matched row is stored as one JSON object
                // for the audit.
                oldobj = oldobj.TrimStart('[').TrimEnd(']');
                // Every dictionary entry becomes a SET value. The row is matched on options.Id as
                // given, not on the converted id.
                var update = new Ellano.Data.Sql.Update(options.TableName).
                Values(dict).
                Where(Exp.Eq(options.PkColumn, options.Id));
                query =update.ToString(_dbContext.Dialect);
                pa=update.GetParameters(_dbContext.Dialect);
            }
            else
            {
                // The key entry is found ignoring case, so PkColumn Id matches a key named id.
                // pkKey stays null when PkColumn is empty or has no entry.
                var pkKey = string.IsNullOrEmpty(options.PkColumn) ? null : dict.Keys.FirstOrDefault(k => k.Equals(options.PkColumn, StringComparison.OrdinalIgnoreCase));
                // For identity tables a key of null or 0 is dropped so the database generates it.
                // A nonzero key stays among the inserted values.
                if (options.IsIdentity && pkKey != null && (dict[pkKey] == null || dict[pkKey].ToString() == "0")) dict.Remove(pkKey);
                var insert = new Insert(options.TableName, options.PkColumn).Values(dict);                
                if (!options.IsIdentity)
                {
                    insert.AssignPk(options.Id);
                }
                query = insert.ToString(_dbContext.Dialect);
                pa = insert.GetParameters(_dbContext.Dialect);
                
            }
            var connection = GetConnection(request);
            // The scalar comes back as a string; for example "42" sets dict["_Id"] to 42L. A
            // non-numeric result would make Convert.ToInt64 throw.
            var response = _dbContext.ExecuteScalar<string>(connection,query,Ellano.Data.Enums.InstructionType.Text,pa);
            if (!string.IsNullOrEmpty(response))
                dict["_Id"] = Convert.ToInt64(response);
            // The defaults here are the enum values NONE, whereas SaveAsync starts both statuses
            // at the literal 2.
            int syncStatusId=(int)SynchronizationStatus.NONE;
            int logStatusId=(int)LogStatus.NONE;
            long installedAppId = 0;
            // Dynamic saves take the sync flag from options and the app id from the saved values.
            // Other saves take both from the request's SyncSettings and keep NONE and 0 when those
            // settings are null.
            if (options.IsDynamicSave)
            {
                if (options.IsSyncEnabled)
                {
                    syncStatusId=(int)SynchronizationStatus.NEW;
                }
                if (dict.ContainsKey("installedappid"))
                    installedAppId = Convert.ToInt64(dict["installedappid"]);
            }
            else
            { 
                if (srequest.SyncSettings != null)
                {
                    if (srequest.SyncSettings.IsSyncEnabled)
                    {
                        // Matching uses the lower-cased table name, so AppDocTypeNames needs
                        // lower-case entries.
                        var validateSync = srequest.SyncSettings.AppDocTypeNames.FindIndex(x => x == options.TableName.ToLower());
                        if (validateSync != -1)
                        {
                            syncStatusId=(int)SynchronizationStatus.NEW;
                        }
                    }
                    installedAppId = srequest.SyncSettings.InstalledAppId;
                }
            }
            if (options.UserColumns != null)
            {
                // AddFollowers receives the id taken from options, which is 0 for a new row, not
                // the _Id the insert returned.
                AddFollowers(srequest, options.UserColumns, dict, id);
            }
            // Audit entries are queued only for tenant requests, meaning a nonzero TenantId, that
            // are not common requests.
            if (srequest.Identity.TenantId != 0 && !srequest.IsCommonRequest)
            {
                // Synced rows are audited even when logging is disabled or the entity is excluded
                // from audit.
                if (!(request.DisableEventLog || options.IsExcludeFromAudit) || syncStatusId==(int)SynchronizationStatus.NEW)
                {
                    bool isSyncedData=false;
                    // Logging enabled with no audit exclusion gives LogStatus NEW. A row marked
                    // for sync with logging off or excluded keeps LogStatus NONE and is queued for
                    // its sync status alone.
                    if (syncStatusId==(int)SynchronizationStatus.NEW) logStatusId=(int)LogStatus.NONE;
                    if (!request.DisableEventLog && !options.IsExcludeFromAudit) logStatusId =(int)LogStatus.NEW;
                    // Secure-data requests mark the entry as synced data and reset its sync status
                    // to none.
                    if (srequest.IsSecDataEnabled) 
                    {
                        isSyncedData = true;
                        syncStatusId = (int)SynchronizationStatus.NONE;
                    }
                    // OldEntity stays an empty string for inserts, because only the update path
                    // reads the prior row.
                    var auditobj = new AuditProcess
                    {
                        OldEntity =oldobj,
                        NewEntity = System.Text.Json.JsonSerializer.Serialize<IDictionary<string, object>>(dict),
                        TableName = options.TableName,
                        TransactionId = request.TransactionId,
                        AuthToken = System.Text.Json.JsonSerializer.Serialize<Ellano.Security.Principal.AppIdentity>(request.Identity),
                        SyncStatusId = syncStatusId,
                        LogStatusId = logStatusId,
                        InstalledAppId = installedAppId,
                        IsSyncedData = isSyncedData
                    };
                    AddToAuditPool(request, auditobj);
                }
            }
            // When an outer caller opened the transaction, this write stays uncommitted until that
            // caller commits it.
            if (requestTransaction.StartedLocal) request.CommitTransaction();
            return ActionResponse.CreateSuccessResponse("Saved", dict);
        }
        public ActionResponse Delete<T>(ActionRequest request, object Id) where T : Entity
        {
            var srequest = SelectRequest.FromRequest(request);
            var data = Activator.CreateInstance<T>() as IEntity;
            // Get replaces any filter on srequest with the key match before checking that the row
            // exists.
            var entity = Get<T>(srequest, Id);
            // Reports success without running a delete when the row is not found.
            if (entity == null) return ActionResponse.CreateSuccessResponse("Deleted", null);
            // Table and key names are concatenated into the text; only the key value is bound, as
            // @PkId.
            var sql = "DELETE FROM " + data.__TableName + " WHERE " + data.__PkColumn + "=@PkId";
            var parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("@PkId", Id));
                
            var connection = GetConnection(request);

            var response =_dbContext.Execute(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
            return ActionResponse.CreateSuccessResponse("Deleted", null);
        }
        public ActionResponse Delete(ActionRequest request, EntityOptions Options)
        {
            var srequest = SelectRequest.FromRequest(request);
            // The existence check runs on the connection chosen for the select request, while the
            // delete below uses the one chosen for the original request.
            var selectconnection = GetConnection(srequest);
            var get = new Ellano.Data.Sql.Select(Options.TableName).
                Where(Exp.Eq(Options.PkColumn, Options.Id)).AllColumns();
            var parameters = new List<Ellano.Data.Parameter>();
            // This parameter is named after the key column, whereas the delete binds its value as
            // @PkId.
            parameters.Add(new Ellano.Data.Parameter(Options.PkColumn,Options.Id));
            var entity  = _dbContext.GetJson(selectconnection,get.ToString(),Ellano.Data.Enums.InstructionType.Text,parameters);
            // The check tests the returned object for null, not its Data. Whenever an object comes
            // back, the delete runs.
            if (entity == null) return ActionResponse.CreateSuccessResponse("Deleted", null);
            var sql = "DELETE FROM " + Options.TableName + " WHERE " + Options.PkColumn + "=@PkId";
            parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("@PkId", Options.Id));
            var connection = GetConnection(request);
            _dbContext.Execute(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
            return ActionResponse.CreateSuccessResponse("Deleted", null);
        }
        public ActionResponse Execute(ActionRequest request, IDmlQuery dmlQuery)
        {
            // The statement text and its parameters are both rendered with the context's dialect,
            // so placeholders and values line up.
            var sql = dmlQuery.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            var data = _dbContext.Execute(connection, sql, Ellano.Data.Enums.InstructionType.Text, dmlQuery.GetParameters(_dbContext.Dialect));
            return ActionResponse.CreateSuccessResponse("Saved", data);
        }
        public ActionResponse ExecuteScalar(ActionRequest request, IDmlQuery dmlQuery)
        {
            var sql = dmlQuery.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            // The first column of the first row is returned as a string inside the success
            // response.
            var response = _dbContext.ExecuteScalar<string>(connection, sql, Ellano.Data.Enums.InstructionType.Text, dmlQuery.GetParameters(_dbContext.Dialect));
            return ActionResponse.CreateSuccessResponse("Saved", response);
        }
        public ActionResponse Execute(ActionRequest request, IDdlQuery ddlQuery)
        {
            var sql = ddlQuery.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            // DDL statements are sent with no parameters; the response carries the count from
            // Execute.
            var count = _dbContext.Execute(connection, sql, Ellano.Data.Enums.InstructionType.Text, null);
            return ActionResponse.CreateSuccessResponse("Saved", count);
        }

        public ActionResponse ExecuteProcedure(ActionRequest request, string ProcedureName, List<Ellano.Data.Parameter> parameters)
        {
            var connection = GetConnection(request);
            // The procedure name is the command text, and the StoredProcedure instruction type
            // tells the context to run it as a procedure call.
            var count = _dbContext.Execute(connection, ProcedureName, Ellano.Data.Enums.InstructionType.StoredProcedure, parameters);
            return ActionResponse.CreateSuccessResponse("Saved", count);
        }       

        public ActionResponse UpdateMany(ActionRequest request, string tablename, Exp expression, IDictionary<string, dynamic> dict)
        {
            // Sets the given columns on every row matching the expression in one statement,
            // without the followers, sync statuses or audit entry that Save adds.
            return Execute(request, new Update(tablename).Values(dict).Where(expression));
        }
        #endregion
    }
}
