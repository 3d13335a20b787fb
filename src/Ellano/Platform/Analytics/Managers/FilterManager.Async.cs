/*
 * Reads and writes saved report filters, their options, role rows and users' default filters
 * through the inherited repository and query helpers. Lookups call Filter on the given
 * SelectRequest with equality conditions, then fetch one row or a list. Saves and deletes that
 * touch several rows run inside a request transaction, which they commit or roll back only when
 * they began it. ConvertFiltersAsync turns stored filters into request objects, filling in
 * operator and stage names, and SaveFilterAsync and DeleteFilterOptionsAsync take that request
 * shape back. Inner queries get a new request from SelectRequest.FromRequest rather than the one
 * passed in.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    /// <summary>
    /// Saved report filters (ellanoanalytics_filters), their options, roles and the users'
    /// default filters: the members the report and stage managers call.
    /// </summary>
    internal class FilterManager : BaseManager, IFilterManager
    {
        /// <summary>
        /// Filter is called on the caller's own request object, which is why the methods below
        /// build a new request with SelectRequest.FromRequest for every inner lookup.
        /// </summary>
        public async Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request, string RefGuid)
        {
            request.Filter(Exp.Eq("refguid", RefGuid));
            return await GetSingleAsync<Infos.Filter>(request);
        }

        public async Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request, long FilterId)
        {
            request.Filter(Exp.Eq("filterid", FilterId));
            return await GetSingleAsync<Infos.Filter>(request);
        }

        /// <summary>
        /// Both conditions must hold, so a name is looked up within one report only.
        /// </summary>
        public async Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request, string FilterName, long ReportId)
        {
            request.Filter(Exp.Eq("filtername", FilterName) & Exp.Eq("reportid", ReportId));
            return await GetSingleAsync<Infos.Filter>(request);
        }

        public async Task<SelectResponse<List<Infos.Filter>>> GetFiltersByReportIdAsync(SelectRequest request, long ReportId)
        {
            request.Filter(Exp.Eq("reportid", ReportId));
            return await GetListAsync<Infos.Filter>(request);
        }

        /// <summary>The operators by their stored ids 1 to 12 (the reverse of ReportManager.GetExpression).</summary>
        private static readonly Ellano.Data.Enums.ExpOp[] ExpOps =
        {
            Ellano.Data.Enums.ExpOp.EQUALS, Ellano.Data.Enums.ExpOp.NOT_EQUALS, Ellano.Data.Enums.ExpOp.LESS_THAN, Ellano.Data.Enums.ExpOp.LESS_THAN_OR_EQUALS,
            Ellano.Data.Enums.ExpOp.LIKE, Ellano.Data.Enums.ExpOp.GREATER_THAN, Ellano.Data.Enums.ExpOp.BETWEEN, Ellano.Data.Enums.ExpOp.GREATER_THAN_OR_EQUALS,
            Ellano.Data.Enums.ExpOp.IN, Ellano.Data.Enums.ExpOp.IS_NOT_NULL, Ellano.Data.Enums.ExpOp.IS_NULL, Ellano.Data.Enums.ExpOp.NOTIN
        };

        /// <summary>
        /// Request copies of the filters, each with its stored options, their operators by name
        /// and a stage option's stage by name (the import binds both back).
        /// </summary>
        public async Task<List<Requests.Filter>> ConvertFiltersAsync(SelectRequest request, List<Infos.Filter> filters)
        {
            var result = new List<Requests.Filter>();
            // The stage manager is resolved once and reused for every stage option of every
            // filter.
            var stageManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IStageManager>();
            foreach (var filter in filters)
            {
                // Each filter costs one options query, plus one stage query for each stage option;
                // a new request keeps this filter's condition apart from the caller's.
                var options = await GetFilterOptionsAsync(SelectRequest.FromRequest(request), filter.FilterId);
                var filterOptions = new List<Requests.FilterOption>();
                // A null result is treated as having no options.
                foreach (var o in options.Result ?? new List<Infos.FilterOption>())
                {
                    // Only stage options whose OptionValue1 parses as a long are looked up; others
                    // get a null stage and so a null OptionValueName. Example: "42" fetches stage
                    // 42 and takes its StageName, while "abc" gives none.
                    var stage = o.IsStage && long.TryParse(o.OptionValue1, out var stageId) ? (await stageManager.GetStageAsync(SelectRequest.FromRequest(request), stageId)).Result : null;
                    // Stored ids are 1-based: ExpOptId 1 gives EQUALS, 9 gives IN and 12 gives
                    // NOTIN; 0 or any value above 12 falls back to EQUALS.
                    filterOptions.Add(new Requests.FilterOption
                    {
                        FilterOptionId = o.FilterOptionId,
                        FilterId = o.FilterId,
                        ExpOptId = o.ExpOptId,
                        ExpOptName = o.ExpOptId >= 1 && o.ExpOptId <= ExpOps.Length ? ExpOps[o.ExpOptId - 1] : Ellano.Data.Enums.ExpOp.EQUALS,
                        OptionName = o.OptionName,
                        OptionValue1 = o.OptionValue1,
                        OptionValueName = stage?.StageName,
                        OptionValue2 = o.OptionValue2,
                        IsStage = o.IsStage
                    });
                }
                result.Add(new Requests.Filter
                {
                    FilterId = filter.FilterId,
                    FilterName = filter.FilterName,
                    Description = filter.Description,
                    ReportId = filter.ReportId,
                    IconUrl = filter.IconUrl,
                    DefaultIndex = filter.DefaultIndex,
                    ShortCode = filter.ShortCode,
                    RefGuid = filter.RefGuid,
                    SystemGenerated = filter.SystemGenerated,
                    IncludedRoles = filter.IncludedRoles,
                    ExcludedRoles = filter.ExcludedRoles,
                    ViewAll = filter.ViewAll,
                    ChangeAll = filter.ChangeAll,
                    AppliedForGuid = filter.AppliedForGuid,
                    SortTypeId = filter.SortTypeId,
                    IsDefault = filter.IsDefault,
                    RefId = filter.RefId,
                    IsStage = filter.IsStage,
                    FilterOptions = filterOptions
                });
            }
            return result;
        }

        /// <summary>Saves the filter (new when FilterId is 0 or unknown) and its options.</summary>
        public async Task<ActionResponse<Infos.Filter>> SaveFilterAsync(ActionRequest request, Requests.Filter filterRequest)
        {
            // StartedLocal tells whether this call opened the transaction; commit and rollback
            // happen only then, and an outer caller's transaction is left to that caller.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                FilterEntity entity = null;
                // FilterId 0 skips the lookup, and a nonzero id that is not found also ends in a
                // new entity flagged as new.
                if (filterRequest.FilterId != 0)
                    entity = await _repository.GetAsync<FilterEntity>(srequest, filterRequest.FilterId);
                if (entity == null)
                    entity = new FilterEntity { __IsNewEntity = true };
                else
                    entity.__IsNewEntity = false;

                entity.FilterName = filterRequest.FilterName;
                entity.IconUrl = filterRequest.IconUrl;
                entity.DefaultIndex = filterRequest.DefaultIndex;
                // A null ShortCode, RefGuid or AppliedForGuid is stored as an empty string; the
                // other text fields pass through unchanged, null included.
                entity.ShortCode = filterRequest.ShortCode ?? "";
                entity.RefGuid = filterRequest.RefGuid ?? "";
                entity.RefId = filterRequest.RefId;
                entity.SystemGenerated = filterRequest.SystemGenerated;
                entity.IncludedRoles = filterRequest.IncludedRoles;
                entity.ExcludedRoles = filterRequest.ExcludedRoles;
                entity.Description = filterRequest.Description;
                entity.ViewAll = filterRequest.ViewAll;
                entity.ChangeAll = filterRequest.ChangeAll;
                entity.IsDefault = filterRequest.IsDefault;
                entity.AppliedForGuid = filterRequest.AppliedForGuid ?? "";
                entity.SortTypeId = filterRequest.SortTypeId;
                entity.ReportId = filterRequest.ReportId;
                entity.IsStage = filterRequest.IsStage;

                var saved = await _repository.SaveAsync(request, entity);
                // A failed filter save returns before any option is written.
                if (saved.Status != ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Filter>.CreateErrorResponse(saved.Code, saved.Message);
                }

                // The id from the save result, not the one in the request, links the options, so a
                // filter saved as new still gets its options.
                var filterId = saved.Result.__Id;
                // Options are only added or updated here; stored options missing from the list
                // remain until DeleteFilterOptionsAsync removes them.
                foreach (var option in filterRequest.FilterOptions ?? new List<Requests.FilterOption>())
                {
                    FilterOptionEntity optionEntity = null;
                    if (option.FilterOptionId != 0)
                        optionEntity = await _repository.GetAsync<FilterOptionEntity>(srequest, option.FilterOptionId);
                    if (optionEntity == null)
                        optionEntity = new FilterOptionEntity { __IsNewEntity = true };
                    else
                        optionEntity.__IsNewEntity = false;
                    // Every option is attached to the saved filter, even one that was loaded with
                    // a different FilterId.
                    optionEntity.FilterId = filterId;
                    optionEntity.OptionName = option.OptionName;
                    optionEntity.ExpOptId = option.ExpOptId;
                    // A null OptionValue1 becomes ""; OptionValue2 is stored as given.
                    optionEntity.OptionValue1 = option.OptionValue1 ?? "";
                    optionEntity.OptionValue2 = option.OptionValue2;
                    optionEntity.IsStage = option.IsStage;
                    var optionSaved = await _repository.SaveAsync(request, optionEntity);
                    // The first failing option stops the loop; options saved before it are rolled
                    // back only when this call owns the transaction.
                    if (optionSaved.Status != ResponseStatus.Success)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Infos.Filter>.CreateErrorResponse(optionSaved.Code, optionSaved.Message);
                    }
                }

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // The returned Filter carries only the id, name and report id.
                return ActionResponse<Infos.Filter>.CreateSuccessResponse("Filter saved successfully", new Infos.Filter { FilterId = filterId, FilterName = entity.FilterName, ReportId = entity.ReportId });
            }
        }

        public async Task<ActionResponse> SetAsViewableAsync(ActionRequest request, long FilterId, bool ViewAll)
        {
            // The entity is loaded first, so only ViewAll changes and the other columns keep their
            // stored values.
            var entity = await _repository.GetAsync<FilterEntity>(SelectRequest.FromRequest(request), FilterId);
            // Returns code "404" when no filter has this id.
            if (entity == null)
                return ActionResponse.CreateErrorResponse("404", "Filter not found");
            entity.__IsNewEntity = false;
            entity.ViewAll = ViewAll;
            var saved = await _repository.SaveAsync(request, entity);
            if (saved.Status != ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse(saved.Code, saved.Message);
            return ActionResponse.CreateSuccessResponse("Filter updated successfully");
        }

        /// <summary>The columns (column_name, data_type) of the named table.</summary>
        public async Task<DataTable> GetFilterColumnsAsync(SelectRequest request, string TableName)
        {
            var sql = "select column_name, data_type from information_schema.columns where table_name = @tablename order by ordinal_position";
            // The table name travels as a parameter and is lowered first, so "Users" looks up
            // users; a null name stays null.
            return await GetDataTableAsync(request, sql, new List<Parameter> { new Parameter("@tablename", TableName?.ToLower()) });
        }

        public async Task<SelectResponse<Infos.DefaultFilter>> GetDefaultFilterAsync(SelectRequest request, long UserId, long ReportId)
        {
            // The DefaultFilter property names serve as the column names.
            request.Filter(Exp.Eq(Infos.DefaultFilter.Property.UserId.ToString(), UserId) & Exp.Eq(Infos.DefaultFilter.Property.ReportId.ToString(), ReportId));
            return await GetSingleAsync<Infos.DefaultFilter>(request);
        }

        /// <summary>Deletes the filter with its options and role rows.</summary>
        public async Task<ActionResponse<Infos.Filter>> DeleteFilterAsync(ActionRequest request, long Id)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // Options and role rows are deleted before the filter, but only the filter
                // delete's status is checked; if that delete fails, the child deletes are rolled
                // back when this call owns the transaction.
                var options = await GetFilterOptionsAsync(SelectRequest.FromRequest(request), Id);
                foreach (var option in options.Result ?? new List<Infos.FilterOption>())
                    await _repository.DeleteAsync<FilterOptionEntity>(request, option.FilterOptionId);
                foreach (var role in (await GetFilterRolesAsync(SelectRequest.FromRequest(request), Exp.Eq("filter_id", Id))).Result ?? new List<Infos.FilterRole>())
                    await _repository.DeleteAsync<FilterRoleEntity>(request, role.FilterRoleId);
                var deleted = await _repository.DeleteAsync<FilterEntity>(request, Id);
                if (deleted.Status != ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Filter>.CreateErrorResponse(deleted.Code, deleted.Message);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<Infos.Filter>.CreateSuccessResponse("Filter deleted successfully", new Infos.Filter { FilterId = Id });
            }
        }

        public async Task<ActionResponse<Infos.DefaultFilter>> DeleteDefaultFilterAsync(ActionRequest request, long Id)
        {
            // This is a single delete with no transaction of its own.
            var deleted = await _repository.DeleteAsync<DefaultFilterEntity>(request, Id);
            if (deleted.Status != ResponseStatus.Success)
                return ActionResponse<Infos.DefaultFilter>.CreateErrorResponse(deleted.Code, deleted.Message);
            return ActionResponse<Infos.DefaultFilter>.CreateSuccessResponse("Default filter deleted successfully", new Infos.DefaultFilter { DefaultFilterId = Id });
        }

        public async Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Requests.FilterRole obj)
        {
            // Grants view access; AddRoleToFilterAsync with IsView false grants change access
            // instead.
            return await AddRoleToFilterAsync(request, obj, true);
        }

        public async Task<ActionResponse> RemoveViewRoleAsync(ActionRequest request, Requests.FilterRole obj)
        {
            // Filter_Id wins when nonzero, otherwise FilterId is used. Example: Filter_Id 0 and
            // FilterId 7 target filter 7.
            var filterId = obj.Filter_Id != 0 ? obj.Filter_Id : obj.FilterId;
            var roles = await GetFilterRolesAsync(SelectRequest.FromRequest(request),
                Exp.Eq("filter_id", filterId) & Exp.Eq("roleid", obj.RoleId));
            // Every row for the filter and role pair is deleted. The first failed delete returns
            // its error, and deletes done before it stay, since no transaction is begun here.
            foreach (var role in roles.Result ?? new List<Infos.FilterRole>())
            {
                var deleted = await _repository.DeleteAsync<FilterRoleEntity>(request, role.FilterRoleId);
                if (deleted.Status != ResponseStatus.Success)
                    return ActionResponse.CreateErrorResponse(deleted.Code, deleted.Message);
            }
            return ActionResponse.CreateSuccessResponse("Role removed successfully");
        }

        /// <summary>
        /// Gives the role view (IsView) or change access to the filter, on the role's row for
        /// the filter (added when missing).
        /// </summary>
        public async Task<ActionResponse> AddRoleToFilterAsync(ActionRequest request, Requests.FilterRole obj, bool IsView)
        {
            var srequest = SelectRequest.FromRequest(request);
            var filterId = obj.Filter_Id != 0 ? obj.Filter_Id : obj.FilterId;
            // The same Filter_Id and FilterId choice as RemoveViewRoleAsync; when several rows
            // match, only the first is used.
            var existing = await GetFilterRolesAsync(SelectRequest.FromRequest(request),
                Exp.Eq("filter_id", filterId) & Exp.Eq("roleid", obj.RoleId));
            FilterRoleEntity entity = null;
            if (existing.Result != null && existing.Result.Count > 0)
                entity = await _repository.GetAsync<FilterRoleEntity>(srequest, existing.Result[0].FilterRoleId);
            if (entity == null)
                entity = new FilterRoleEntity { __IsNewEntity = true, Filter_Id = filterId, RoleId = obj.RoleId };
            else
                entity.__IsNewEntity = false;
            // Only one flag is set true and the other keeps its stored value; neither is set false
            // here, so access is widened, not replaced.
            if (IsView)
                entity.ViewFilter = true;
            else
                entity.ChangeFilter = true;
            // ExcludeViewFilter is overwritten from the request on both new and existing rows.
            entity.ExcludeViewFilter = obj.ExcludeViewFilter;
            var saved = await _repository.SaveAsync(request, entity);
            if (saved.Status != ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse(saved.Code, saved.Message);
            return ActionResponse.CreateSuccessResponse("Role added successfully");
        }

        public async Task<SelectResponse<List<Infos.FilterRole>>> GetFilterRolesByReportIdAsync(SelectRequest request, long reportId)
        {
            return await GetFilterRolesAsync(request, Exp.Eq("reportid", reportId));
        }

        public async Task<SelectResponse<Infos.FilterOption>> GetOptionAsync(SelectRequest request, long FilterId, string OptionName, int expoptid)
        {
            // An option is matched by filter, option name and operator id together.
            request.Filter(Exp.Eq(Infos.FilterOption.Property.FilterId.ToString(), FilterId)
                & Exp.Eq(Infos.FilterOption.Property.OptionName.ToString(), OptionName)
                & Exp.Eq(Infos.FilterOption.Property.ExpOptId.ToString(), expoptid));
            return await GetSingleAsync<Infos.FilterOption>(request);
        }

        /// <summary>
        /// Removes the stored options of the filter that the given list does not hold (matched
        /// by id, else by option name), so the stored options match the list.
        /// </summary>
        public async Task<ActionResponse> DeleteFilterOptionsAsync(ActionRequest request, List<Requests.FilterOption> filterOptions, long filterId)
        {
            var stored = await GetFilterOptionsAsync(SelectRequest.FromRequest(request), filterId);
            foreach (var option in stored.Result ?? new List<Infos.FilterOption>())
            {
                // An option is kept when the list holds its id, or holds a new entry (id 0) with
                // the same name. Example: stored option 5 "Status" stays when the list has {0,
                // "Status"}, but is deleted when the list has only {6, "Status"}. A null list
                // deletes every stored option.
                var kept = filterOptions != null && filterOptions.Any(o => o.FilterOptionId == option.FilterOptionId
                    || (o.FilterOptionId == 0 && o.OptionName == option.OptionName));
                if (!kept)
                    await _repository.DeleteAsync<FilterOptionEntity>(request, option.FilterOptionId);
            }
            // The response is a success whatever the deletes return.
            return ActionResponse.CreateSuccessResponse("Filter options updated successfully");
        }

        private async Task<SelectResponse<List<Infos.FilterOption>>> GetFilterOptionsAsync(SelectRequest request, long FilterId)
        {
            // Callers pass a new request here, because Filter is applied to the request given.
            request.Filter(Exp.Eq(Infos.FilterOption.Property.FilterId.ToString(), FilterId));
            return await GetListAsync<Infos.FilterOption>(request);
        }

        private async Task<SelectResponse<List<Infos.FilterRole>>> GetFilterRolesAsync(SelectRequest request, Exp filter)
        {
            request.Filter(filter);
            return await GetListAsync<Infos.FilterRole>(request);
        }
    }
}
