/*
 * Loads the option rows that feed a report's common-filter controls and saves the common-filter
 * records and their column mappings. GetCommonFilterDataAsync takes a datalist and rewrites its
 * query text. It can add a cascading condition. It then reads the rows from the repository when
 * the datalist's data source is 2, and otherwise runs a generated SQL select with paging, a search
 * term and role-setting handling. GetCommonFilterParentDataAsync takes rows that were already
 * fetched, collects their child ids and hands them to GetChildrenAsync, which runs a recursive
 * query to gather every descendant row. The save and update methods open a transaction, and each
 * commits or rolls back only when it started that transaction itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Reads tableresponse's JSON array of row objects, collects each row's ChildColumn value
        /// and fetches those rows plus all their descendants. TotalRecords is copied from
        /// tableresponse's Count, not from the descendant rows, and Status reports Error whenever
        /// Data.Result is null.
        /// </summary>
        private async Task<SelectResponse<Ellano.Data.Json>> GetCommonFilterParentDataAsync(SelectRequest srequest, SelectResponse<Ellano.Data.Json> tableresponse, string QueryString, string ParentColumn, string ChildColumn, string TextColumn, string ValueColumn)
        {

            SelectResponse<Ellano.Data.Json> Data = new SelectResponse<Ellano.Data.Json>();
            if (!string.IsNullOrEmpty(tableresponse.Result.Data))
            {
                var data = tableresponse.Result.Data.DeserializeJson<List<Dictionary<string, object>>>();
                if (data != null)
                {

                    string ChildIds = "";
                    for (int i = 0; i < data.Count; i++)
                    {
                        // A value that does not parse as a long still contributes 0, because
                        // TryParse leaves childid at its default. For example, row values 5, "x"
                        // and 9 build "5,0,9,".
                        long.TryParse(data[i][ChildColumn].ToString(), out long childid);
                        ChildIds += childid + ",";
                    }

                    // Every row appends a comma, so this is false only when the deserialized list
                    // is empty, and then no child lookup runs.
                    if (!string.IsNullOrEmpty(ChildIds))
                    {
                        // Dropping the trailing comma turns "5,0,9," into "5,0,9", which is valid
                        // inside the SQL IN list.
                        string cIds = ChildIds.TrimEnd(',');
                        Data = await GetChildrenAsync(srequest, cIds, QueryString, ParentColumn, ChildColumn, TextColumn, ValueColumn);
                        // A failed child query is passed back with its own code and message, not
                        // the table totals.
                        if (Data.Status == ResponseStatus.Error)
                        {
                            return SelectResponse<Ellano.Data.Json>.CreateErrorResponse(Data.Code, Data.Message);
                        }
                    }
                }
            }
            return new SelectResponse<Ellano.Data.Json>
            {
                Result = Data.Result ?? null,
                TotalRecords = tableresponse.Result.Count,
                Status = Data.Result == null ? ResponseStatus.Error : ResponseStatus.Success
            };


        }

        /// <summary>
        /// Builds a recursive common table expression. The anchor picks the rows of the datalist
        /// query whose ChildColumn is in ChildIds. The recursive part then adds each row whose
        /// ParentColumn equals a ChildColumn already collected, walking down the tree to every
        /// level. The result is returned as a dynamic value, which the caller assigns to a
        /// SelectResponse of Json.
        /// </summary>
        private async Task<dynamic> GetChildrenAsync(SelectRequest srequest, string ChildIds, string QueryString, string ParentColumn, string ChildColumn, string TextColumn, string ValueColumn)
        {
            // The e.-prefixed columns and the textcolumn/valuecolumn aliases must line up with the
            // anchor's column list, or the UNION fails.
            string cCols = "e." + ParentColumn + ",e." + ChildColumn + ",e." + TextColumn + " as textcolumn,e." + ValueColumn + " as valuecolumn";
            string childqry = "select " + cCols + " from (" + QueryString + ") e";

            string sql = "WITH RECURSIVE subordinates AS (";
            // The inner select is wrapped as r so the WHERE clause filters on the projected
            // columns; with ChildIds "5,9" only rows whose child value is 5 or 9 seed the
            // recursion.
            sql += "select * from (select " + ParentColumn + "," + ChildColumn + "," + TextColumn + " as textcolumn," + ValueColumn + " as valuecolumn from (" + QueryString + ") t) r WHERE " + ChildColumn + " IN (" + ChildIds + ")";
            // UNION rather than UNION ALL drops rows that were already produced, so repeated
            // parent links do not add the same row again.
            sql += " UNION " + childqry + " INNER JOIN subordinates s ON s." + ChildColumn + " = e." + ParentColumn + ")";
            sql += " SELECT * FROM subordinates";

            // Sorting uses the alias textcolumn, because the recursive result exposes the text
            // column only under that name.
            SortList _sortlist = new SortList();
            Sort scol = new Sort("textcolumn", Ellano.Data.Enums.SortOrder.Asc);
            _sortlist.Add(scol);
            srequest.SortBy(_sortlist);
            // Unlimited is needed so the whole tree comes back instead of one page of it.
            srequest.UnLimited(true);
            SelectOptions options = new SelectOptions
            {
                DefaultSort = null,
                Parameters = null,
                Query = sql,
                __TableName = "",
            };
            // The table name is empty because the complete SQL statement is supplied through
            // options.Query.
            return await base.GetJsonAsync(srequest, "", options);
        }

        /// <summary>
        /// Returns the value/text rows for one filter control. exp starts from the filter already
        /// on srequest, so the cascading and search conditions are ANDed onto whatever the caller
        /// set.
        /// </summary>
        private async Task<SelectResponse<object>> GetCommonFilterDataAsync(SelectRequest srequest, Requests.CommonFilter commonFilter)
        {
            var dl = new List<Parameter>();
            var data = new SelectResponse<Ellano.Data.Json>();
            Exp exp = srequest.Filter();
            var datalistinfo = await _datalistManager.GetDataListAsync(srequest, commonFilter.DataListId);
            // Keeps a successful lookup with no datalist (reported as 404) apart from a failed
            // lookup, whose code is passed through.
            if (datalistinfo.Result == null && datalistinfo.Status == ResponseStatus.Success)
                return SelectResponse<object>.CreateErrorResponse("404", "No datalist found");
            if (datalistinfo.Status == ResponseStatus.Error)
                return SelectResponse<object>.CreateErrorResponse(datalistinfo.Code, datalistinfo.Message);
            // Parameters take precedence: when they are present, date placeholders are replaced
            // and CustomFilters are ignored. Custom filters are applied only when Parameters is
            // empty.
            if (!string.IsNullOrEmpty(datalistinfo.Result.Parameters))
            {
                var query = datalistinfo.Result.QueryString;
                ReplaceDatesUsingDateTimeHelper(srequest, ref query, datalistinfo.Result.Parameters, string.Empty, string.Empty);
                datalistinfo.Result.QueryString = query;
            }
            else if (!string.IsNullOrEmpty(datalistinfo.Result.CustomFilters))
            {
                datalistinfo.Result.QueryString = _datalistManager.ReplaceCustomFiltersAsync(datalistinfo.Result.DataListTypeId, datalistinfo.Result.CustomFilters, datalistinfo.Result.QueryString);
            }
            // dlInfo refers to the same datalist object, so it already holds the rewritten
            // QueryString.
            var dlInfo = datalistinfo.Result;

            // The trimmed column list is used only by the data-source-2 branch below.
            var collist = new List<string> { commonFilter.ValueColumn.Trim(), commonFilter.TextColumn.Trim() };
            // A cascading condition is added only for control type 4 with a real parent value; the
            // literal text "null" counts as no value, the same as an empty string.
            if (commonFilter.ControlTypeId == 4 && commonFilter.CasCadingValue != "null" && !string.IsNullOrEmpty(commonFilter.CasCadingValue))
            {
                //DataListColumn
                var datalistColInfo = await _datalistManager.GetDataListColumnAsync(srequest, datalistinfo.Result.DataListId, commonFilter.ApplyFor);
                if (datalistColInfo.Result == null && datalistColInfo.Status == ResponseStatus.Success)
                    return SelectResponse<object>.CreateErrorResponse("404", "No datalist column found");
                if (datalistColInfo.Status == ResponseStatus.Error)
                    return SelectResponse<object>.CreateErrorResponse(datalistColInfo.Code, datalistColInfo.Message);
                // ExpOp and FontCaseTypeId are both fixed at 1 for the cascading condition, with
                // ApplyFor as the parameter name and the parent's value as its value.
                var Fil = new Requests.DynamicFilters();
                Fil.ParameterName = commonFilter.ApplyFor;
                Fil.ParameterValue = commonFilter.CasCadingValue;
                Fil.ExpOp = 1;
                Fil.FontCaseTypeId = 1;
                var FilExp = await GetParametersAsync(srequest, Fil, 0, false, datalistColInfo.Result.DataTypeId, dl);
                if (FilExp.Status == ResponseStatus.Error)
                    return new SelectResponse<object>
                    {
                        Result = null,
                        Message = FilExp.Message,
                        Status = FilExp.Status
                    };
                // The new expression is ANDed in and written back to the request. dl is replaced
                // by the returned parameter list so the later SQL carries the matching bind
                // values.
                exp &= FilExp.Result.Expression;
                srequest.Filter(exp);
                dl = FilExp.Result.Parameters;
            }
            
            // For data source 2, QueryString is used as a table name and read as a fixed first
            // page of 20 rows with only the value and text columns. The search term and the
            // ApplyFor column are not applied on this path.
            if (datalistinfo.Result.DataSourceId == 2)
            {
                var result = await _nsRepository.GetListAsync(srequest, new GetOptions { TableName = datalistinfo.Result.QueryString, PageIndex = 0, PageSize = 20, Columns = collist });

                data = new SelectResponse<Ellano.Data.Json>
                {
                    Code = "0",
                    Status = ResponseStatus.Success,
                    TotalRecords = result.Count,
                    Result = result
                };
            }
            else
            {
                var select = new Ellano.Data.Sql.Select();
                // Control type 4 also selects ApplyFor, whether or not a cascading value arrived,
                // so each option row carries the column it cascades on.
                if (commonFilter.ControlTypeId == 4)
                    select = new Ellano.Data.Sql.Select().FromQuery(datalistinfo.Result.QueryString).Columns(new[] { commonFilter.ValueColumn, commonFilter.TextColumn, commonFilter.ApplyFor });
                else
                    select = new Ellano.Data.Sql.Select().FromQuery(datalistinfo.Result.QueryString).Columns(new[] { commonFilter.ValueColumn, commonFilter.TextColumn });

                var Sql = select.ToString();

                // The identity step may rewrite Sql and add to dl, so both are passed by ref
                // before they go into the options.
                if (datalistinfo.Result.HasIdentityFilter)
                    _datalistManager.GetIdentityParameters(srequest, ref Sql, ref dl);

                if (!string.IsNullOrEmpty(commonFilter.term))
                {
                    // term arrives Base64-encoded UTF-8 text. Input that is not valid Base64
                    // throws a FormatException here, which this method does not catch.
                    byte[] mybyte = System.Convert.FromBase64String(commonFilter.term);
                    string? decoded_term = System.Text.Encoding.UTF8.GetString(mybyte);
                    exp &= Exp.Like(commonFilter.TextColumn, decoded_term);
                    srequest.Filter(exp);
                }

                // Only the first 10 rows are returned, sorted by the text column through
                // DefaultSort.
                srequest.SetPaging(0, 10);
                SelectOptions options = new SelectOptions
                {
                    DefaultSort = commonFilter.TextColumn,
                    Parameters = dl,
                    Query = Sql,
                    __TableName = "",
                };
                // Role settings need special handling only when the query holds a rolesetting
                // placeholder and the datalist belongs to an installed app. Admin identities, and
                // queries without that condition, go through GetRoleSetting with empty arguments
                // instead.
                if (Sql.Contains("{{rolesetting") && dlInfo.InstalledAppId != 0)
                {
                    if (!srequest.Identity.IsAdmin)
                    {
                        // frequest is a copy used for the app lookup and the stage expression. Its
                        // filter is cleared before GetStageExpAsync, so the stage query is not
                        // narrowed by the cascading or search filter.
                        var frequest = SelectRequest.FromRequest(srequest);
                        bool EnableStage = false;
                        var appmanager = DependencyConfig.Resolve<Apps.Managers.IAppManager>();
                        var appinfo = await appmanager.GetInstalledAppAsync(frequest, dlInfo.InstalledAppId);
                        if (appinfo.Result != null)
                        {
                            EnableStage = appinfo.Result.EnableStage;
                            // AppPermissionId is set on srequest before CheckPermissionAsync,
                            // which receives that same srequest; an app id of 0 forces the
                            // permission id to 0.
                            srequest.AppPermissionId = appinfo.Result.InstalledAppId == 0 ? 0 : appinfo.Result.AppPermissionId;
                        }
                        else
                        {
                            // A successful lookup that finds no app is reported as 404; any other
                            // failure keeps the app manager's code and message.
                            if (appinfo.Result == null && appinfo.Status == ResponseStatus.Success)
                                return SelectResponse<object>.CreateErrorResponse("404", "App not found to apply role settings");
                            else
                                return SelectResponse<object>.CreateErrorResponse(appinfo.Code, appinfo.Message);
                        }
                        frequest.Filter(null);
                        var permission = await CheckPermissionAsync(srequest);
                        // For any level below Admin, the stage expression and primary key column
                        // are attached to options. An Admin level leaves the query as it is, and a
                        // stage status that is neither Success nor Error changes nothing.
                        if (permission != PermissionLevel.Admin)
                        {
                            var stageExp = await GetStageExpAsync(frequest, dlInfo.DataListId, EnableStage, dlInfo.InstalledAppId, permission, options);
                            if (stageExp.Status == ResponseStatus.Success)
                            {
                                options.RoleSettingExp = stageExp.Result.RoleSettingExp;
                                options.PrimaryKeyColumn = stageExp.Result.PrimaryKeyColumn;
                            }
                            else if (stageExp.Status == ResponseStatus.Error)
                            {
                                return new SelectResponse<object>
                                {
                                    Result = null,
                                    Status = ResponseStatus.Error,
                                    Message = stageExp.Message
                                };
                            }
                        }
                        else
                        {
                            options.Query = options.Query;
                        }
                    }
                    else
                        options.Query = GetRoleSetting(options.Query, "", "");
                }
                else
                    options.Query = GetRoleSetting(options.Query, "", "");
                // The dictionary passed is always empty here, and an error from the query is
                // returned with its own code.
                data = await GetJsonAsync(srequest, new Dictionary<long, string>(), options);
                if (data.Status == ResponseStatus.Error)
                    return SelectResponse<object>.CreateErrorResponse(data.Code, data.Message);
            }
            // The success response carries no TotalRecords, and its Result can be null if the
            // query returned nothing.
            return new SelectResponse<object>
            {
                Result = data.Result ?? null,
                Status = ResponseStatus.Success
            };
        }


        /// <summary>
        /// Inserts or updates a common filter. A CommonFilterId of 0, or an id that is not found,
        /// produces a new entity, so an unknown id inserts a new row rather than failing. Only the
        /// saved id is returned.
        /// </summary>
        private async Task<ActionResponse<Infos.CommonFilter>> SaveCommonFilterAsync(ActionRequest request, Requests.CommonFilter obj)
        {
            Entities.CommonFilterEntity Entity = null;
            List<Infos.CommonFilter> CfilterInfo = new List<Infos.CommonFilter>();

            using (var requestCommonfiltercolumn = await request.BeginTransactionAsync())
            {
                //save common Filter.
                var srequest = SelectRequest.FromRequest(request);
                if (obj.CommonFilterId != 0)
                    Entity = await _repository.GetAsync<Entities.CommonFilterEntity>(srequest, obj.CommonFilterId);

                if (Entity == null)
                    Entity = new Entities.CommonFilterEntity { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    // The id is set explicitly so the save targets the loaded row.
                    Entity.__Id = obj.CommonFilterId;
                }

                Entity.CommonFilterName = obj.CommonFilterName;
                Entity.PortletId = obj.PortletId;
                Entity.PortletGroupId = obj.PortletGroupId;
                Entity.DataListId = obj.DataListId;
                Entity.ControlTypeId = obj.ControlTypeId;
                Entity.ValueColumn = obj.ValueColumn;
                Entity.TextColumn = obj.TextColumn;
                Entity.ParentColumn = obj.ParentColumn;
                Entity.ChildColumn = obj.ChildColumn;
                Entity.ParentValue = obj.ParentValue;
                Entity.ApplyFor = obj.ApplyFor;
                Entity.CasCadingParentColumn = obj.CasCadingParentColumn;

                // The save runs inside the transaction opened above, using the original
                // ActionRequest rather than the select copy.
                ActionResponse<CommonFilterEntity> _result = await _repository.SaveAsync(request, Entity);
                if (_result.Status == ResponseStatus.Success)
                {
                    // Commit and rollback happen only when this call started the transaction; when
                    // a caller already holds one, that caller decides the outcome.
                    if (requestCommonfiltercolumn.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<Infos.CommonFilter>.CreateSuccessResponse("Success", new Infos.CommonFilter { CommonFilterId = _result.Result.__Id });
                }
                else
                {
                    if (requestCommonfiltercolumn.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.CommonFilter>.CreateErrorResponse("417", "common filter saving failed");
                }
            }
        }

        /// <summary>
        /// Changes only the PortletGroupId of an existing filter; every other field is saved back
        /// as it was loaded.
        /// </summary>
        public async Task<ActionResponse> UpdateCommonFilterAsync(ActionRequest request, long CommonFilterId, long PortletGroupId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var sRequest = SelectRequest.FromRequest(request);
                var cmnFilter = await _repository.GetAsync<CommonFilterEntity>(sRequest, CommonFilterId);
                if (cmnFilter != null)
                {
                    cmnFilter.PortletGroupId = PortletGroupId;
                    var saveResult = await _repository.SaveAsync(request, cmnFilter);
                    if (saveResult.Status != ResponseStatus.Success)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "CommonFilter update failed");
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("CommonFilter updated successfully");
                }
                else
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // A missing filter rolls back and returns code "1", unlike the "417" used when
                    // the save fails.
                    return ActionResponse.CreateErrorResponse("1", "No CommonFilter Found");
                }
            }
        }

        /// <summary>
        /// Inserts or updates one column mapping of a common filter, with the same
        /// insert-on-unknown-id and local-transaction rules as SaveCommonFilterAsync.
        /// </summary>
        public async Task<ActionResponse<Infos.CommonFilterColumn>> SaveCommonFilterColumnAsync(ActionRequest request, Requests.CommonFilterColumn obj)
        {
            CommonFilterColumnEntity Entity = null;
            List<Infos.CommonFilterColumn> CfilterInfo = new List<Infos.CommonFilterColumn>();
            using (var requestCommonfiltercolumn = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                if (obj.CommonFilterColumnId != 0)
                {
                    Entity = await _repository.GetAsync<CommonFilterColumnEntity>(srequest, obj.CommonFilterColumnId);
                    // When the row is found, obj's id is overwritten with the loaded entity's id,
                    // which is then assigned to Entity.__Id below.
                    if (Entity != null)
                        obj.CommonFilterColumnId = Entity.__Id;
                }

                if (Entity == null)
                    Entity = new CommonFilterColumnEntity { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.CommonFilterColumnId;
                }

                Entity.CommonFilterId = obj.CommonFilterId;
                Entity.WidgetId = obj.WidgetId;
                Entity.MappedColumn = obj.MappedColumn;
                Entity.ExpOptId = obj.ExpOptId;
                Entity.Index = obj.Index;

                ActionResponse<CommonFilterColumnEntity> _result = await _repository.SaveAsync(request, Entity);
                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestCommonfiltercolumn.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<Infos.CommonFilterColumn>.CreateSuccessResponse("Success", new Infos.CommonFilterColumn { CommonFilterColumnId = _result.Result.__Id });
                }
                else
                {
                    if (requestCommonfiltercolumn.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.CommonFilterColumn>.CreateErrorResponse("417", "Failed");
                }
            }
        }

        /// <summary>
        /// commonFilterId takes precedence over portletId. When both are 0, only the filter already
        /// on the request applies, and any condition added here is ANDed onto it.
        /// </summary>
        public async Task<SelectResponse<List<Infos.CommonFilter>>> GetCommonFiltersAsync(SelectRequest request, long commonFilterId, long portletId)
        {
            Exp exp = request.Filter();

            if (commonFilterId != 0)
                exp &= Exp.Eq(Infos.CommonFilter.Property.CommonFilterId.ToString(), commonFilterId);
            else if (portletId != 0)
                exp &= Exp.Eq(Infos.CommonFilter.Property.PortletId.ToString(), portletId);

            request.Filter(exp);

            return await base.GetListAsync<Infos.CommonFilter>(request);
        }
    }
}
