/*
 * Keeps partition records, which are named date ranges, and builds one physical child table per
 * partition and enabled document type. The read methods set an equality or range filter on the
 * caller's SelectRequest and fetch one row or a list. The save methods do an insert-or-update
 * inside a request transaction. They commit or roll back only when they opened that transaction
 * themselves. CreatePartitionTablesAsync runs a CREATE TABLE ... PARTITION OF statement for each
 * enabled doc type that has no PartitionLog for the partition, then records a log so later runs
 * skip it. RefreshAllPartitionsAsync repeats this for every partition it lists.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;               
using Ellano.Platform.DataSources.Attributes; 
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos; 
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Dependency;


namespace Ellano.Platform.Apps.Managers
{
    class PartitionManager : BaseManager, IPartitionManager, IManager
    {
        /// <summary>
        /// The first character must be a letter or underscore, and the rest letters, digits,
        /// underscores or dots. For example, "sales.invoice" passes and "invoice x" fails. Doc type
        /// names are concatenated straight into DDL, so only names passing this test reach the SQL
        /// text.
        /// </summary>
        private static readonly Regex SafeIdentifier = new Regex("^[A-Za-z_][A-Za-z0-9_.]*$");

        public async Task<SelectResponse<Partition>> GetPartitionAsync(SelectRequest srequest, long PartitionId)
        {
            // Equality filter on the key, so GetSingleAsync should find at most the one partition
            // with this id.
            var exp = Exp.Eq(Partition.Property.PartitionId.ToString(), PartitionId);


                srequest.Filter(exp);
            return await GetSingleAsync<Partition>(srequest);              
        }
        public async Task<SelectResponse<List<Partition>>> GetPartitionsAsync(SelectRequest srequest)
        {
            return await GetListAsync<Partition>(srequest);
        }
        public async Task<SelectResponse<Partition>> GetPartitionByPartitionDateAsync(SelectRequest srequest, DateTime PartitionDate)
        {
            // FromDate <= date and ToDate >= date, so both bounds are inclusive: a date equal to
            // either bound still matches that partition.
            var exp = Exp.Le(Partition.Property.FromDate.ToString(), PartitionDate);
                exp &= Exp.Ge(Partition.Property.ToDate.ToString(), PartitionDate);
            


                srequest.Filter(exp);
            return await GetSingleAsync<Partition>(srequest);
        }
        
              
        /// <summary>        
        /// Get partitions AutoComplete
        /// </summary>        
        [SelectMethod(ApiName = "get partitions AutoComplete", AppName = "platform", Description = "get all partitions AutoComplete", UniqueName = "ellano_platform_partitions_getpartitionsAutoComplete", MethodName = "getPartitionsAutoComplete", ModuleName = "partitions", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Ellano.Core.Helpers.AutoComplete.Option>>> GetPartitionsAutoCompleteAsync(SelectRequest request,      string term, string authtoken)
        {
            var options = new List<Ellano.Core.Helpers.AutoComplete.Option>();
            // The literal text "undefined" is treated like an empty term, so the existing filter
            // is left unnarrowed.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                // The name match is ANDed onto whatever filter the request already carries rather
                // than replacing it.
                var fields = request.Filter();
                fields &= Exp.Like(Partition.Property.PartitionName.ToString(), term);
                request.Filter(fields);
            }
            // Limits the suggestions to one page of ten rows starting at the first.
            request.SetPaging(0, 10);
            var result = await GetListAsync<Partition>(request);
            // Each option's first argument repeats the id, e.g. id 7 gives "7 (7)"; the name and
            // the id text fill the other two.
            if(result.Result.Count() > 0)
            options = result.Result.Select(
                obj => new Ellano.Core.Helpers.AutoComplete.Option(obj.PartitionId.ToString() + " (" + obj.PartitionId.ToString() + ")", obj.PartitionName, obj.PartitionId.ToString())).ToList();
            else
            {
                // When nothing matches, a single placeholder with value "0" is returned, so the
                // caller always gets at least one option.
                options.Add(new Ellano.Core.Helpers.AutoComplete.Option("No item found", "", "0"));
            }
            return new SelectResponse<List<Ellano.Core.Helpers.AutoComplete.Option>>() { Result = options };
        }       
        /// <summary>
        /// Insert-or-update: an id of 0, or an id whose row is not found, produces a new entity;
        /// otherwise the loaded entity is overwritten field by field.
        /// </summary>
        public async Task<ActionResponse<Partition>> SavePartitionAsync(ActionRequest arequest, Requests.Partition obj)
        {
           
            // StartedLocal tells whether this call opened the transaction. Commit and rollback are
            // skipped when an outer caller owns it, leaving that decision to the outer caller.
            using (var PartitionReq = await arequest.BeginTransactionAsync())
            {
                
                var srequest = SelectRequest.FromRequest(arequest);
                var Entity = default(PartitionEntity);
                if (obj.PartitionId != 0)
                    Entity = await _repository.GetAsync<PartitionEntity>(srequest, obj.PartitionId);
                if (Entity == null)
                {
                    Entity = new PartitionEntity { __IsNewEntity = true };
                }
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.PartitionId;
                }
                Entity.FromDate = obj.FromDate;                
                Entity.ToDate = obj.ToDate;
                Entity.RefId = obj.RefId;
                Entity.PartitionName = obj.PartitionName;                  
               
                // On success the returned entity carries the stored __Id, which the reload below
                // depends on.
                var _result = await _repository.SaveAsync<PartitionEntity>(arequest, Entity);
                if (_result.Status == ResponseStatus.OK)
                {
                    Entity = _result.Result;
                    // The saved row is re-read through the same request before commit, so the
                    // response holds the stored Partition info rather than the input.
                    var info = await GetPartitionAsync(srequest, Entity.__Id);
                    if (PartitionReq.StartedLocal)
                        await arequest.CommitTransactionAsync();

                    return ActionResponse<Apps.Infos.Partition>.CreateSuccessResponse("Partition Saved Successfully", info.Result);
                }
                else
                {
                    if (PartitionReq.StartedLocal)
                        await arequest.RollbackTransactionAsync();
                    // A failed save returns error code "417" after rolling back a locally started
                    // transaction.
                    return ActionResponse<Apps.Infos.Partition>.CreateErrorResponse("417", "Partition Save failed");
                }                
            }
        }

        [ActionMethod(ApiName = "create partition tables", ParamName1 = "partitionid", AppName = "platform", Description = "create partition tables", UniqueName = "ellano_platform_partitions_createpartitiontables", MethodName = "createpartitiontables", ModuleName = "partitions", PackageName = "ellano")]
        public async Task<ActionResponse<Partition>> CreatePartitionTablesAsync(ActionRequest arequest, long PartitionId)
        {          
          var srequest = SelectRequest.FromRequest(arequest);
          // The doc type manager is resolved from the dependency container on each call.
          IDocTypeManager _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
          var PartitionDocTypes = await _doctypeManager.GetEnablePartitionDocTypesAsync(srequest);
          if(PartitionDocTypes.Result != null)
          {
              var IsPartitionDocTypes = PartitionDocTypes.Result;
              for(var p=0;p<IsPartitionDocTypes.Count;p++)
              {
              // Null names, or names failing the identifier pattern, are skipped silently rather
              // than failing the whole run.
              if (IsPartitionDocTypes[p].DocTypeName == null || !SafeIdentifier.IsMatch(IsPartitionDocTypes[p].DocTypeName))
                  continue;
              // An existing log for this doc type and partition means the table was already
              // created. This lookup makes repeated calls for the same partition create nothing
              // new.
              var response = await GetPartitionLogByDocTypeAndPartitionAsync(srequest,IsPartitionDocTypes[p].DocTypeId,PartitionId);
              var PartitionLogs = response.Result;if (PartitionLogs == null)
                {
                List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
                    // For doc type "invoice" and partition 5 this builds "CREATE TABLE invoice_5
                    // PARTITION OF invoice FOR VALUES IN (5);". That is a list partition of the
                    // parent table keyed by the partition id.
                    var Sql = "CREATE TABLE "+IsPartitionDocTypes[p].DocTypeName+"_"+PartitionId.ToString()+" PARTITION OF "+IsPartitionDocTypes[p].DocTypeName+" FOR VALUES IN ("+PartitionId.ToString()+");";
                    var connection = GetConnectionAsync(srequest);
                    var returnvalue = await _dbContext.ExecuteAsync(connection, Sql, Ellano.Data.Enums.InstructionType.Sql, parameters);
                    // PartitionLogId 0 makes SavePartitionLogAsync insert a new log.
                    // PartitionTableName uses the same name-plus-id form as the CREATE statement.
                    Requests.PartitionLog PartitionLogReq = new Requests.PartitionLog
                    {
                        PartitionId = PartitionId,
                        DocTypeId = IsPartitionDocTypes[p].DocTypeId,
                        PartitionTableName = IsPartitionDocTypes[p].DocTypeName+"_"+PartitionId.ToString(),
                        PartitionLogId=0
                    };

                    // The log is written only after the DDL call, so a later run skips this doc
                    // type for the partition.
                    await SavePartitionLogAsync(arequest, PartitionLogReq);
                }
              }
          }
          // Returns success with no payload once the loop finishes, including when no doc types
          // were enabled or every table already existed.
          return ActionResponse<Partition>.CreateSuccessResponse("Partition Tables Created Successfully", null);
          }        
              
        /// <summary>        
        /// Refresh all partitions
        /// </summary>        
        [ActionMethod(ApiName = "refresh all partitions", AppName = "platform", Description = "Refresh all partitions", UniqueName = "ellano_platform_partitions_refreshallpartitions", MethodName = "refreshallpartitions", ModuleName = "partitions", PackageName = "ellano")]
        public async Task<ActionResponse<Partition>> RefreshAllPartitionsAsync(ActionRequest arequest)
        {          
          var srequest = SelectRequest.FromRequest(arequest);
          // The list comes from the request as built from the ActionRequest, so any paging or
          // filter it carries limits which partitions are refreshed.
          var Partitions = await GetPartitionsAsync(srequest);
          if(Partitions.Result != null)
          {
              for(var p=0;p<Partitions.Result.Count;p++)
              {
                  // Partitions are processed one after another; each call re-reads the enabled doc
                  // types and the existing logs.
                  await CreatePartitionTablesAsync(arequest,Convert.ToInt64(Partitions.Result[p].PartitionId));
              }
          }
          
            return ActionResponse<Partition>.CreateSuccessResponse("All Partitions Refreshed Successfully", null);
          }        


        public async Task<SelectResponse<PartitionLog>> GetPartitionLogAsync(SelectRequest srequest, long PartitionLogId)
        {
            // Equality filter on the log's key for a single-row lookup.
            var exp = Exp.Eq(PartitionLog.Property.PartitionLogId.ToString(), PartitionLogId);


                srequest.Filter(exp);
            return await GetSingleAsync<PartitionLog>(srequest);              
        }

        public async Task<SelectResponse<PartitionLog>> GetPartitionLogByDocTypeAndPartitionAsync(SelectRequest srequest, long DocTypeId, long PartitionId)
        {
            // Both conditions must hold, so this finds the log for one doc type within one
            // partition. It returns no result when the table has not been created yet.
            var exp = Exp.Eq(PartitionLog.Property.DocTypeId.ToString(), DocTypeId);
                exp &= Exp.Eq(PartitionLog.Property.PartitionId.ToString(), PartitionId);


                srequest.Filter(exp);
            return await GetSingleAsync<PartitionLog>(srequest);
        }        
        /// <summary>
        /// Same insert-or-update and local-transaction pattern as SavePartitionAsync, applied to
        /// PartitionLog rows.
        /// </summary>
        public async Task<ActionResponse<PartitionLog>> SavePartitionLogAsync(ActionRequest arequest, Requests.PartitionLog obj)
        {
           
            using (var PartitionReq = await arequest.BeginTransactionAsync())
            {
                
                var srequest = SelectRequest.FromRequest(arequest);
                var Entity = default(PartitionLogEntity);
                // A zero id skips the lookup and always inserts; a nonzero id that is not found
                // also inserts.
                if (obj.PartitionLogId != 0)
                    Entity = await _repository.GetAsync<PartitionLogEntity>(srequest, obj.PartitionLogId);
                if (Entity == null)
                {
                    Entity = new PartitionLogEntity { __IsNewEntity = true };
                }
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.PartitionLogId;
                }
                Entity.DocTypeId = obj.DocTypeId;                
                Entity.PartitionId = obj.PartitionId;
                Entity.PartitionTableName = obj.PartitionTableName;                  
               
                var _result = await _repository.SaveAsync<PartitionLogEntity>(arequest, Entity);
                if (_result.Status == ResponseStatus.OK)
                {
                    Entity = _result.Result;
                    // Reloads the stored log by its assigned id before committing, so the response
                    // reflects the saved row.
                    var info = await GetPartitionLogAsync(srequest, Entity.__Id);
                    if (PartitionReq.StartedLocal)
                        await arequest.CommitTransactionAsync();

                    return ActionResponse<Apps.Infos.PartitionLog>.CreateSuccessResponse("PartitionLog Saved Successfully", info.Result);
                }
                else
                {
                    if (PartitionReq.StartedLocal)
                        await arequest.RollbackTransactionAsync();
                    // Failure mirrors the partition save: rollback only if started here, then
                    // error code "417".
                    return ActionResponse<Apps.Infos.PartitionLog>.CreateErrorResponse("417", "PartitionLog Save failed");
                }                
            }
        }
    }
}
