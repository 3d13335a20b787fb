/*
 * Turns a stored report definition and a viewer request into the query text, SQL parameters,
 * filters, sorting and paging needed to fetch one page of a user's report, but does not run the
 * query itself. GetUserReport fetches the base query through GetReportQueryAsync and fills in its
 * placeholders. It then layers on search, static, calendar, pivot and exclusion filters, and adds
 * paging, sorting and permission-based row limits. Most of these steps write into the shared
 * srequest, and some also change obj (page, pageSize, IsEnableCount). Any failure returns early
 * with an error response, and success returns the parameters, role settings and SelectOptions
 * bundled in a ViewerOptions.
 */
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
using ReportColumn = Ellano.Platform.Analytics.Infos.ReportColumn;

namespace Ellano.Platform.Analytics.Managers;

internal partial class ReportManager : BaseManager, IReportManager
{
    public async Task<SelectResponse<ViewerOptions>> GetUserReport(SelectRequest srequest, Infos.Report info, ReportViewer obj,
        Dictionary<long, string> rolesettings, List<Parameter> parameters, SelectOptions options)
    {
        // Converts the client's one-based page to the zero-based index used for paging below, so
        // page 1 becomes 0; obj itself is changed.
        obj.page = obj.page - 1;

        if (obj.RoleSettings != null && obj.RoleSettings.Count > 0)
        {
            for (var i = 0; i < obj.RoleSettings.Count; i++)
            {
                // Dictionary.Add throws if two role settings share an InstalledAppId.
                rolesettings.Add(obj.RoleSettings[i].InstalledAppId, obj.RoleSettings[i].AppPermissionId.ToString());
            }
        }

        // The result pairs the query text (Key) with its initial parameter list (Value).
        var reportqueryresult = await GetReportQueryAsync(srequest, info, obj);

        if (reportqueryresult.Status == ResponseStatus.Error)
        {
            return new SelectResponse<ViewerOptions>
                { Result = null, Message = reportqueryresult.Message, Status = reportqueryresult.Status };
        }

        var query = reportqueryresult.Result.Key;

        if (string.IsNullOrEmpty(query))
        {
            return new SelectResponse<ViewerOptions>
                { Result = null, Status = ResponseStatus.Error, Message = "ReportQuery Not Found" };
        }

        // Reassigns the argument; the caller's list is not updated, so callers see the final
        // parameters only through the returned ViewerOptions.
        parameters = reportqueryresult.Result.Value;

        if (reportqueryresult.Result.Key.Contains("{{identity_dateformat}}"))
        {
            // Falls back to the fixed pattern "dd/mm/yyyy" when the identity has no date format.
            if (!string.IsNullOrEmpty(srequest.Identity.DateFormat))
                query = query.Replace("{{identity_dateformat}}", srequest.Identity.DateFormat);
            else
                query = query.Replace("{{identity_dateformat}}", "dd/mm/yyyy");
        }

        var currentQueryString = info.Parameters;
        if (!string.IsNullOrEmpty(info.Parameters)) currentQueryString = info.Parameters.Trim();

        // Item1 is the rewritten query and Item2 holds the extra parameters, which are appended to
        // those from the report query.
        var parametersResult = await ReplaceParametersAsync(srequest, currentQueryString, obj, query,
            info.IsPivotTree, info.DataListTypeId, info.CustomFilters);

        query = parametersResult.Item1;
        parameters = parameters.Concat(parametersResult.Item2).ToList();

        // Identity parameters are added only for reports with identity filtering that define no
        // parameter string of their own.
        if (info.HasIdentityFilter && string.IsNullOrEmpty(info.Parameters))
        {
            _datalistManager.GetIdentityParameters(srequest, ref query, ref parameters);
        }

        // Search Feature
        if (!string.IsNullOrEmpty(obj.SearchTerm))
        {
            var filter = srequest.Filter();
            var cols = info.SearchColumns;

            if (!string.IsNullOrEmpty(cols))
            {
                var tmpRequest = SelectRequest.FromRequest(srequest);

                // Search columns are stored pipe-delimited, so "|Name|City|" yields Name and City.
                var columns = cols.Trim('|').Split('|');

                if (info.EnableInsideWhere)
                {
                    // Resolves the data-list columns for the requested names; their ColumnName
                    // values, not the raw names, go into the concatenation.
                    var columnsResult = await _datalistManager.GetDataListColumnsAsync(tmpRequest, info.DataListId, columns);
                    var columnList = new List<string>();

                    if (columnsResult.Result != null)
                    {
                        for (var i = 0; i < columnsResult.Result.Count; i++)
                        {
                            columnList.Add(columnsResult.Result[i].ColumnName);
                        }
                    }

                    if (columnList.Count > 0)
                    {
                        var tmpCols = columnList.ToArray();
                        cols = _dbContext.Dialect.ConcatColumns(tmpCols);
                        var selectKeyword = "select ";
                        var searchTermColumn = "searchterm";
                        // Adds the concatenated columns as the first selected column, aliased
                        // searchterm, so the LIKE filter can target it inside the original query.
                        query = ReplaceFirst(query, selectKeyword, selectKeyword + cols + " as " + searchTermColumn + ",");

                        filter &= Exp.Like(cols, obj.SearchTerm, SqlLikes.IgnoreCase, searchTermColumn);
                    }
                }
                else
                {
                    cols = _dbContext.Dialect.ConcatColumns(columns);

                    // Wraps the whole query as a subquery that exposes the concatenation as
                    // SearchTerm next to every original column.
                    var searchQuery = new Select().FromQuery(query).Columns("(" + cols + ") as SearchTerm, *");

                    query = searchQuery.ToString();
                    filter &= Exp.Like("SearchTerm", obj.SearchTerm);
                }

                // Both branches bind the term with surrounding % wildcards, so "ann" matches any
                // value containing it.
                parameters.Add(new Parameter("@searchterm", "%" + obj.SearchTerm + "%"));
                srequest.Filter(filter);
            }
        }

        // An empty static filter, the literal "[]", or a request to skip it leaves the filter
        // unchanged.
        if (!string.IsNullOrEmpty(info.StaticFilter) && info.StaticFilter != "[]" && !obj.SkipStaticFilter)
        {
            var data = new Requests.Report { ReportId = info.ReportId, DataListId = info.DataListId, StaticFilter = info.StaticFilter };

            var filter1 = srequest.Filter();
            var filter2 = await GetStaticFiltersAsync(srequest, data, info.ReportId, info.EnableInsideWhere);

            // Static filters are ANDed with the search and any existing filter, not substituted
            // for them.
            var filter = filter1 & filter2;

            srequest.Filter(filter);
        }
        
        // A viewer type on the request overrides the report's default for the rest of this method.
        if (obj.ViewerTypeId != 0)
            info.ViewerTypeId = obj.ViewerTypeId;

        if (info.ViewerTypeId == 5 && !obj.IsDefaultWidgetReport)
        {
            var updatequeryResult = await UpdateQueryToCardViewAsync(srequest, obj, info, query);
            // The rewritten query is taken before the status check; on error the method returns
            // code "407" with the message.
            query = updatequeryResult.Result;
            if (updatequeryResult.Status == ResponseStatus.Error)
            {
                return SelectResponse<ViewerOptions>.CreateErrorResponse("407", updatequeryResult.Message);
            }
        }

        // Calendar View
        if (obj.ViewerTypeId == 3)
        {
            var _selectRequest = SelectRequest.FromRequest(srequest);

            var _calendarview = await _viewerManager.GetCalendarViewAsync(_selectRequest, obj.ViewerId);

            if (_calendarview.Result != null)
            {
                var q = new Select().FromQuery(query);
                q.ToString();

                // Uses to_char(..., 'Month') and ilike, so both date columns must match the
                // requested month name case-insensitively; with no calendar view found, the query
                // is left as it is.
                query = q.ToString() + " where to_char(" + _calendarview.Result.FromDateColumn + ",'Month') ilike @calendarmonth and to_char(" + _calendarview.Result.ToDateColumn + ",'Month') ilike @calendarmonth";
                parameters.Add(new Parameter("@calendarmonth", "%" + obj.CalendarMonth + "%"));
            }
        }

        // start pivot tree filter     in data_list
        if (info.IsPivotTree && !obj.IsDefaultWidgetReport && srequest.Filter() == null)
        {
            if (!obj.IsDownload)
            {
                var filter = srequest.Filter();
                long pivotId = 0;
                if (obj.IsPivot)
                    pivotId = obj.PivotId;
                else
                    pivotId = info.PivotValue;
                filter &= Exp.Eq("parentid", pivotId);
                srequest.Filter(filter);
            }
        }

        // end pivot tree filter

        // Paging
        if (info.TopRecords > 0)
        {
            // A positive TopRecords fixes the page size, so 50 top records with client page 3
            // requests page index 2 of size 50.
            srequest.SetPaging(obj.page, info.TopRecords);
        }
        else
        {
            if (info.ReportTypeId == 2 && info.TopRecords == 0)
            {
                srequest.SetPaging(0, 0);
            }
            else if(info.ViewerTypeId == 5 && !obj.IsDefaultWidgetReport)
            {
                // For viewer type 5, only filtered requests or pages beyond the first get a page
                // size of 5; an unfiltered first page gets 0.
                var canLoadMore = obj?.Filter?.Any() == true || obj?.InputParameters?.Any() == true || obj?.DateFilter?.Any() == true || obj.page != 0;

                if (canLoadMore)
                {
                    obj.pageSize = 5;
                }
                else
                {
                    obj.pageSize = 0;
                }

                srequest.SetPaging(obj.page, obj.pageSize);
            }
            else
            {
                srequest.SetPaging(obj.page, obj.pageSize);
            }
        }

        // A request sort column overrides the report's saved sort JSON, a list of objects with
        // Name and Order keys.
        var cll = !string.IsNullOrEmpty(obj.SortColumn) ? obj.SortColumn : info.SortColumns;

        // SortColumns and ReportColumn GroupByCategory Sorting
        var sortCols = JsonHelper.DeserializeJson<List<Dictionary<string, string>>>(cll);
        var sorts = new SortList();

        var ass = new List<ReportColumn>();

        var _cacheHelper = DependencyConfig.Resolve<ICacheHelper>();

        // Prefers the cached report definition for this tenant and report id, falling back to
        // deserializing ReportJson.
        var report = _cacheHelper.Get<Infos.Report>(new CacheKey(Resources.Variables.CacheUniqueKey, info.ReportId.ToString(), srequest.Identity.TenantId));
        if (report == null)
            report = JsonHelper.DeserializeJson<Infos.Report>(info.ReportJson);

        var ord = report.ReportColumns.Where(x => x.GroupByCategory).ToList();

        if (ord != null)
        {
            for (var i = 0; i < ord.Count; i++)
            {
                // Group-by-category columns are added first, ascending, so they sort before any
                // user-chosen column.
                sorts.Add(new Sort(ord[i].AliasName, SortOrder.Ascending));
            }
        }

        for (var i = 0; i < sortCols.Count; i++)
        {
            var sortDirection = SortOrder.Unspecified;
            // Order must equal the enum names exactly; any other value, such as "asc", leaves the
            // sort direction Unspecified.
            if (sortCols[i]["Order"] == SortOrder.Ascending.ToString()) sortDirection = SortOrder.Ascending;
            else if (sortCols[i]["Order"] == SortOrder.Descending.ToString()) sortDirection = SortOrder.Descending;

            var sortColumn = new Sort(sortCols[i]["Name"], sortDirection);
            sorts.Add(sortColumn);
        }

        if (sorts != null && sorts.Any()) srequest.SortBy(sorts);

        // IdColumn  Primary key issue
        if (!string.IsNullOrEmpty(obj.SelectedIds) && obj.SelectedIds != "undefined"
            && !string.IsNullOrEmpty(obj.IdColumn))
        {
            var longs = new List<long>();

            // Pipe-separated ids such as "4|9" are excluded with NOT IN; Convert.ToInt64 throws on
            // any non-numeric id.
            var mainids = obj.SelectedIds.Split('|');

            for (var i = 0; i < mainids.Length; i++)
            {
                longs.Add(Convert.ToInt64(mainids[i]));
            }

            var filter = srequest.Filter();
            filter &= !Exp.In(obj.IdColumn, longs);
            srequest.Filter(filter);
        }

        options = new SelectOptions { DefaultSort = null, Parameters = parameters, Query = query, __TableName = "" };

        if (!srequest.Identity.IsAdmin && !obj.IsDetail)
        {
            // A report with no installed app checks permissions with AppPermissionId 0.
            srequest.AppPermissionId = info.InstalledAppId == 0 ? 0 : info.AppPermissionId;

            var result1 = await this.CheckPermissionAsync(srequest);

            if (result1 != PermissionLevel.Full)
            {
                // Short of full permission, the stage lookup supplies a role-setting expression
                // and primary key column that restrict rows, and its failure aborts the whole
                // request.
                var stageResult = await this.GetStageExpAsync(srequest, info.DataListId, info.EnableStage, info.InstalledAppId, result1, options, info.EnableInsideWhere);

                if (stageResult.Status != ResponseStatus.Success)
                {
                    return new SelectResponse<ViewerOptions>
                    {
                        Result = null,
                        Status = ResponseStatus.Error,
                        Message = stageResult.Message,
                    };
                }
                else
                {
                    options.RoleSettingExp = stageResult.Result.RoleSettingExp;
                    options.PrimaryKeyColumn = stageResult.Result.PrimaryKeyColumn;
                }
            }
            else
            {
                options.Query = options.Query;
            }
        }
        else
        {
            options.Query = options.Query;
        }

        if (info.IsEnableCount)
        {
            // A report that enables counting forces it on; otherwise the request's own flag
            // decides.
            obj.IsEnableCount = info.IsEnableCount;
        }
        srequest.EnableCount(obj.IsEnableCount);

        if (!info.IsAutoData && (obj.FilterId == 0 || obj.FilterId == 1) && obj.Filter != null && obj.Filter.Count == 0)
        {
            // Overrides the paging set earlier with page 1 and size 0 when a manual-load report
            // arrives with an empty filter list.
            srequest.SetPaging(1, 0);
        }

        if (info.EnableInsideWhere)
        {
            options.IsWhere = info.IsWhere;

            if (srequest.Filter() != null)
            {
                // A lowercased copy makes the keyword search case-insensitive; the indexes are
                // then applied to the original text.
                var query0 = options.Query.ToLower();
                var arrcloseString = "group by";
                var compareString = "where";

                var lastOccurence = query0.LastIndexOf(compareString);
                var lastOccurenceGroup = query0.LastIndexOf(arrcloseString);

                if (lastOccurenceGroup > lastOccurence && !info.IsGroupBy)
                {
                    // Example: in "select a, count(*) from t where x=1 group by a" the last "group
                    // by" follows the last "where", so {{where}} is inserted just before "group
                    // by"; otherwise it is appended at the end.
                    options.Query = options.Query.Insert(lastOccurenceGroup, "{{" + compareString + "}} ");
                }
                else
                {
                    options.Query = options.Query + " {{where}}";
                }
            }
        }
        
        if (info.PivotTypeId == 5)
        {
            // Pivot type 5 removes the row limit from the request.
            srequest.UnLimited(true);
        }

        var result = new ViewerOptions();
        result.Parameters = parameters;
        result.RoleSettings = rolesettings;
        result.Options = options;

        return new SelectResponse<ViewerOptions> { Result = result, Status = ResponseStatus.Success };
    }
}
