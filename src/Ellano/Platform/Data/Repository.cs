/*
 * Reads, saves, updates and deletes table rows through _dbContext, with SQL text built from table
 * names, key columns and Exp filters rendered in the context's dialect. Typed calls take the table
 * and key names from a fresh instance of the entity type and turn JSON results into objects. The
 * dictionary-based SaveAsync performs the insert or update. For tenant requests it then records an
 * AuditProcess, and for configured user columns it registers followers. Each call gets its
 * connection from GetConnection, and SaveAsync commits only a transaction it started itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Entities;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Data
{
    public partial class Repository : BaseRepository, IRepository, IResolvable
    {
        public async Task<T> GetAsync<T>(SelectRequest request, object Id) where T : Entity
        {
            // An instance is made only to read its key column and table name, so T needs a public
            // parameterless constructor.
            var entity = Activator.CreateInstance<T>() as IEntity;
            var filter = Exp.Eq(entity.__PkColumn, Id);
            // The filter is set on the caller's request object, which GetListAsync clears again
            // after use.
            request.Filter(filter);
            var list = await GetListAsync<T>(request);
            // Returns null when no row has this key.
            return list.FirstOrDefault();
        }

        public async Task<List<T>> GetListAsync<T>(SelectRequest request) where T : Entity
        {
            var result = new List<T>();
            var entity = Activator.CreateInstance<T>() as IEntity;            
            var json = await GetListAsync(request, new GetOptions()
            {
                PkColumn = entity.__PkColumn,
                TableName = entity.__TableName
            });
            // An empty result leaves an empty list. Property names match case-insensitively, so
            // column casing need not match the entity.
            if (!string.IsNullOrEmpty(json.Data))
                result = System.Text.Json.JsonSerializer.Deserialize<List<T>>(json.Data, new System.Text.Json.JsonSerializerOptions{PropertyNameCaseInsensitive=true});
            return result;            
        }

        public async Task<Json> GetListAsync(SelectRequest request, GetOptions options)
        {
            var where = "";
            var parameters = new List<Ellano.Data.Parameter>();
            // Only a non-empty filter adds a WHERE clause and its parameters; otherwise every row
            // of the table is selected.
            if (request.Filter() != Exp.Empty)
            {
                where = request.Filter().ToString(_dbContext.Dialect);
                parameters = request.Filter().GetParameters(_dbContext.Dialect);
            }
            // Filter and sort are cleared on the passed request once the filter is rendered. Sort
            // order never reaches the SQL built here.
            request.Filter(null);
            request.SortBy(null);
            var connection = GetConnection(request);
            // With PkColumn "id", table "task" and a filter, this gives "select id as __Id, * from
            // task where ...", so the key comes back a second time under the alias __Id.
            string sql = "select " + options.PkColumn + " as __Id, *" + " from " + options.TableName + (where=="" ? "" : " where " + where);
            return await _dbContext.GetJsonAsync(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
        }
        
        public async Task<ActionResponse<T>> SaveAsync<T>(ActionRequest request, T entity) where T : IEntity
        {
            // The entity becomes a column dictionary, and GetEntityOptions derives the table, key
            // and save settings from it. The dictionary-based SaveAsync below performs the write.
            var dict = ConvertToDictionary(entity);
            var options = GetEntityOptions(entity, dict);
            SetContactColumns(entity,options);
            var response = await SaveAsync(request, options, dict);
            var data = response.Result as Dictionary<string,object>;
            // For a new entity, the key the insert returned is written to the entity's __Id
            // property. If the insert returned no value, data has no "_Id" entry and this lookup
            // throws.
            if (options.IsNewEntity) entity.GetType().GetProperty("__Id").SetValue(entity, data["_Id"]);
            return ActionResponse<T>.CreateSuccessResponse("Success", entity);
        }

        public async Task<ActionResponse> SaveAsync(ActionRequest request, EntityOptions options, IDictionary<string, object> dict)
        {
            // Starts or joins a transaction for the request, and the using disposes it on every
            // exit path.
            using var requestTransaction = await request.BeginTransactionAsync();
            dict = SetDefaultValues(request,dict);
            var query = "";
            // Convert.ToInt64 turns a null Id into 0, which sends the save down the insert branch.
            var id = Convert.ToInt64(options.Id);
            string oldobj = "";
            var srequest =SelectRequest.FromRequest(request);
            List<Ellano.Data.Parameter> pa;
            // An existing entity with a non-zero id first has its current row read, so the audit
            // record can carry it as OldEntity.
            if (!options.IsNewEntity && id != 0)
            {
                var getoptions=new GetOptions{TableName=options.TableName,PkColumn = options.PkColumn}; 
                var entityfilter = Exp.Eq(getoptions.PkColumn, id);
                var resultlist = await GetListAsync(srequest.Filter(entityfilter),getoptions);
                oldobj=resultlist.Data;
                // GetListAsync returns a JSON array. Trimming the brackets turns a single row like
                // [{...}] into {...}.
                oldobj = oldobj.TrimStart('[').TrimEnd(']');
                var update = new Update(options.TableName).Values(dict).
                    Where(Exp.Eq(options.PkColumn, options.Id));
                query =update.ToString(_dbContext.Dialect);
                pa=update.GetParameters(_dbContext.Dialect);
            }
            else
            {
                // Finds the dictionary key matching the key column regardless of case, e.g. "Id"
                // for PkColumn "id".
                var pkKey = string.IsNullOrEmpty(options.PkColumn) ? null : dict.Keys.FirstOrDefault(k => k.Equals(options.PkColumn, StringComparison.OrdinalIgnoreCase));
                // On identity tables a null or 0 key is removed, so the database generates the key
                // instead of receiving 0.
                if (options.IsIdentity && pkKey != null && (dict[pkKey] == null || dict[pkKey].ToString() == "0")) dict.Remove(pkKey);
                var insert = new Insert(options.TableName, options.PkColumn).Values(dict);
                // Tables without identity keys get options.Id assigned explicitly as the key.
                if (!options.IsIdentity) {
                    insert.AssignPk(options.Id);
                }
                query = insert.ToString(_dbContext.Dialect);
                pa = insert.GetParameters(_dbContext.Dialect);
            }
            var connection = GetConnection(request);
            // A non-empty scalar result is stored as "_Id" in the dictionary, which is where
            // SaveAsync<T> reads the new key from.
            var response = await _dbContext.ExecuteScalarAsync<string>(connection,query,Ellano.Data.Enums.InstructionType.Text,pa);
            if (!string.IsNullOrEmpty(response))
                dict["_Id"] = Convert.ToInt64(response);
            int syncStatusId=(int)SynchronizationStatus.NONE;
            int logStatusId=(int)LogStatus.NONE;
            long installedAppId = 0;
            // Dynamic saves take their sync status from the options and the installed app id from
            // the row's installedappid column. Other saves use the request's SyncSettings instead.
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
                        // Sync is set to NEW only when the lower-cased table name appears in
                        // AppDocTypeNames. A table "Task" matches an entry "task" but not an entry
                        // "Task".
                        var validateSync = srequest.SyncSettings.AppDocTypeNames.FindIndex(x => x == options.TableName.ToLower());
                        if (validateSync != -1)
                        {
                            syncStatusId=(int)SynchronizationStatus.NEW;
                        }
                    }
                    // The installed app id is copied even when sync is disabled.
                    installedAppId = srequest.SyncSettings.InstalledAppId;
                }
            }
            if (options.UserColumns != null)
            {
                // Followers are registered using id as read from options.Id before the save, not
                // the key the insert generated.
                await AddFollowersAsync(srequest, options.UserColumns, dict, id);                
            }
            // Audit records are made only for tenant requests (TenantId not 0) that are not common
            // requests.
            if (srequest.Identity.TenantId != 0 && !srequest.IsCommonRequest)
            {
                // A record is made when auditing is on for this save, or when the row is marked
                // for sync even though logging is off.
                if (!(request.DisableEventLog || options.IsExcludeFromAudit) || syncStatusId==(int)SynchronizationStatus.NEW)
                {
                    bool isSyncedData=false;
                    if (syncStatusId==(int)SynchronizationStatus.NEW) logStatusId=(int)LogStatus.NONE;
                    // Log status becomes NEW only when event logging is enabled and the table is
                    // not excluded from audit. With DisableEventLog set and sync NEW, it stays
                    // NONE.
                    if (!request.DisableEventLog && !options.IsExcludeFromAudit) logStatusId =(int)LogStatus.NEW;
                    // When security data is enabled, the record is flagged as synced data and its
                    // sync status is reset to NONE.
                    if (srequest.IsSecDataEnabled) 
                    {
                        isSyncedData = true;
                        syncStatusId = (int)SynchronizationStatus.NONE;
                    }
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

            // A transaction joined from the caller is left for the caller to commit. If an
            // exception occurs before this line, nothing is committed here.
            if (requestTransaction.StartedLocal) await request.CommitTransactionAsync();
            // The result is the saved column dictionary, including _Id when the database returned
            // a value.
            return ActionResponse.CreateSuccessResponse("Saved", dict);
        }


        public async Task<ActionResponse> UpdateManyAsync(ActionRequest request, string tablename, Exp expression, IDictionary<string, dynamic> dict)
        {
            // Applies the same values to every row matching the expression in one statement. The
            // result holds the count that ExecuteAsync returns.
            return await ExecuteAsync(request, new Update(tablename).Values(dict).Where(expression));
        }

        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, IDmlQuery query)
        {
            // The query is rendered with its parameters, and the count from _dbContext becomes the
            // response result.
            var sql = query.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            var count = await _dbContext.ExecuteAsync(connection, sql, Ellano.Data.Enums.InstructionType.Text, query.GetParameters(_dbContext.Dialect));
            return ActionResponse.CreateSuccessResponse("Saved", count);
        }

        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, IDdlQuery query)
        {
            var sql = query.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            // DDL is sent without parameters.
            var count = await _dbContext.ExecuteAsync(connection, sql, Ellano.Data.Enums.InstructionType.Text, null);
            return ActionResponse.CreateSuccessResponse("Saved", count);
        }


        public async Task<ActionResponse> ExecuteProcedureAsync(ActionRequest request, string ProcedureName, List<Ellano.Data.Parameter> parameters)
        {
            var connection = GetConnection(request);
            // ProcedureName is sent as the command text, marked as a stored procedure.
            var count = await _dbContext.ExecuteAsync(connection, ProcedureName, Ellano.Data.Enums.InstructionType.StoredProcedure, parameters);
            return ActionResponse.CreateSuccessResponse("Saved", count);
        }

        public async Task<ActionResponse> DeleteAsync<T>(ActionRequest request, object Id) where T : Entity
        {
            var srequest = SelectRequest.FromRequest(request);
            var data = Activator.CreateInstance<T>() as IEntity;
            // The row is looked up first. A missing row returns the same "Deleted" success without
            // running DELETE.
            var entity = await GetAsync<T>(srequest, Id);
            if (entity == null) return ActionResponse.CreateSuccessResponse("Deleted", null);
            // Only the key value is sent as a parameter; the table and column names come from the
            // entity type.
            var sql = "DELETE FROM " + data.__TableName + " WHERE " + data.__PkColumn + "=@PkId";
            var parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("@PkId", Id));
            var connection = GetConnection(request);
            await _dbContext.ExecuteAsync(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
            return ActionResponse.CreateSuccessResponse("Deleted", null);
        }

        public async Task<ActionResponse> DeleteAsync(ActionRequest request, EntityOptions Options)
        {
            var srequest = SelectRequest.FromRequest(request);
            // The lookup uses a connection from a select request built from this request, while
            // the DELETE uses the action request's own connection.
            var selectconnection = GetConnection(srequest);
            var get = new Ellano.Data.Sql.Select(Options.TableName)
                .Where(Exp.Eq(Options.PkColumn, Options.Id)).AllColumns();
            var parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter(Options.PkColumn,Options.Id));
            var entity  = await _dbContext.GetJsonAsync(selectconnection,get.ToString(),Ellano.Data.Enums.InstructionType.Text,parameters);
            if (entity == null) return ActionResponse.CreateSuccessResponse("Deleted", null);
            var sql = "DELETE FROM " + Options.TableName + " WHERE " + Options.PkColumn + "=@PkId";
            parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("@PkId", Options.Id));
            var connection = GetConnection(request);
            await _dbContext.ExecuteAsync(connection, sql, Ellano.Data.Enums.InstructionType.Text, parameters);
            return ActionResponse.CreateSuccessResponse("Deleted", null);
        }        

        public async Task<ActionResponse> ExecuteScalarAsync(ActionRequest request, IDmlQuery dmlQuery)
        {
            var sql = dmlQuery.ToString(_dbContext.Dialect);
            var connection = GetConnection(request);
            // The first column of the first row comes back as a string and is returned as the
            // response result.
            var response = await _dbContext.ExecuteScalarAsync<string>(connection, sql, Ellano.Data.Enums.InstructionType.Text, dmlQuery.GetParameters(_dbContext.Dialect));
            return ActionResponse.CreateSuccessResponse("Saved", response);
        }        
    }
}
