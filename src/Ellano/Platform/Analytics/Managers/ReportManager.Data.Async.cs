/*
 * Looks up reports, report lists and report columns, and runs a report's data query for its
 * viewers and exports. Each lookup ANDs one equality onto the filter already on the passed request
 * and then queries, so the caller's own conditions still apply. GetReportDataAsync loads the
 * report and then calls _GetReportDataFromRDBAsync. That method builds the filter from the
 * viewer's dynamic filters and the static filters, applies sort and paging, and runs the data
 * list's query as JSON or as a DataTable. Failures come back as error responses with codes 404 or
 * 417 rather than as exceptions.
 */
using System.Collections.Generic;
using System.Data;
using Ellano.Data;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using DynamicFilters = Ellano.Platform.Analytics.Requests.DynamicFilters;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Managers
{
    /// <summary>
    /// The IReportManager members the pieces call but none holds: single reports (with their
    /// columns), report lists, one column by id, and stored dynamic filters as requests.
    /// </summary>
    internal partial class ReportManager
    {
        /// <summary>
        /// Writes the narrowed filter back onto the passed request, so that request carries the
        /// ReportId condition after the call. WithColumnsAsync then attaches the columns only when
        /// a report was found.
        /// </summary>
        public async Task<SelectResponse<Infos.Report>> GetReportAsync(SelectRequest request, long ReportId)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(Infos.Report.Property.ReportId.ToString(), ReportId);
            request.Filter(filter);
            return await WithColumnsAsync(request, await GetSingleAsync<Infos.Report>(request));
        }

        /// <summary>
        /// Same as the ReportId overload, but matches on UniqueId.
        /// </summary>
        public async Task<SelectResponse<Infos.Report>> GetReportAsync(SelectRequest request, string UniqueId)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(Infos.Report.Property.UniqueId.ToString(), UniqueId);
            request.Filter(filter);
            return await WithColumnsAsync(request, await GetSingleAsync<Infos.Report>(request));
        }

        public async Task<SelectResponse<List<Infos.Report>>> GetReportsAsync(SelectRequest request)
        {
            return await GetListAsync<Infos.Report>(request);
        }

        /// <summary>
        /// Returns every report whose DataListId equals the given id, on top of any filter already
        /// on the request.
        /// </summary>
        public async Task<SelectResponse<List<Infos.Report>>> GetReportsByDataListIdAsync(SelectRequest request, long DataListId)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(Infos.Report.Property.DataListId.ToString(), DataListId);
            request.Filter(filter);
            return await GetListAsync<Infos.Report>(request);
        }

        public async Task<SelectResponse<Infos.ReportColumn>> GetReportColumnAsync(SelectRequest request, long ReportColumnId)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(Infos.ReportColumn.Property.ReportColumnId.ToString(), ReportColumnId);
            request.Filter(filter);
            return await GetSingleAsync<Infos.ReportColumn>(request);
        }

        /// <summary>
        /// A null list gives an empty list. Each stored filter is converted by
        /// GetDynamicFilterAsync, and then the stored TextColumn and ValueColumn are copied onto
        /// the result.
        /// </summary>
        public List<Requests.DynamicFilter> GetDynamicFilters(List<Infos.DynamicFilter> dynamicFilters)
        {
            var filters = new List<Requests.DynamicFilter>();
            if (dynamicFilters == null) return filters;
            foreach (var dfill in dynamicFilters)
            {
                var filter = GetDynamicFilterAsync(dfill, null, true);
                filter.TextColumn = dfill.TextColumn;
                filter.ValueColumn = dfill.ValueColumn;
                filters.Add(filter);
            }
            return filters;
        }

        /// <summary>
        /// The report, then its rows as JSON or as a table (ReportViewer.IsJson).
        /// </summary>
        public async Task<ActionResponse<Infos.ReportResponse>> GetReportDataAsync(ActionRequest request, ReportViewer rvObj)
        {
            // An unknown ReportId or a failed lookup leaves Result null, which ends the call with
            // a 404 before any data query runs.
            var reportResponse = await GetReportAsync(SelectRequest.FromRequest(request), rvObj.ReportId);
            if (reportResponse.Result == null)
                return ActionResponse<Infos.ReportResponse>.CreateErrorResponse("404", "Report Not Found");

            var info = reportResponse.Result;
            var data = await _GetReportDataFromRDBAsync(SelectRequest.FromRequest(request), rvObj, info, rvObj.IsJson);
            var result = new Infos.ReportResponse { ReportInfo = info };
            // A table is used as is, and JSON only when its status is Success. Anything else
            // becomes a 417 carrying the message of the returned Response, or "No Data Available".
            if (data is DataTable table)
                result.ReportDataTable = table;
            else if (data is SelectResponse<Json> json && json.Status == ResponseStatus.Success)
                result.ReportJsonData = json;
            else
                return ActionResponse<Infos.ReportResponse>.CreateErrorResponse("417", (data as Response)?.Message ?? "No Data Available");

            var response = ActionResponse<Infos.ReportResponse>.CreateSuccessResponse("Success", result);
            // The JSON response's TotalRecords is preferred, then the table's row count. For
            // example, a 25-row table with no JSON gives 25, and neither gives 0.
            response.TotalRecords = result.ReportJsonData?.TotalRecords ?? result.ReportDataTable?.Rows.Count ?? 0;
            return response;
        }

        /// <summary>
        /// Runs the report's data list query with the viewer's filters, the viewer's sort (else the
        /// report's SortColumns) and the viewer's page.
        /// </summary>
        public async Task<object> _GetReportDataFromRDBAsync(SelectRequest srequest, ReportViewer obj, Infos.Report info, bool IsJson)
        {
            // The report's data list supplies the query text. Without it there is nothing to run,
            // so a 404 response is returned.
            var dataList = await _datalistManager.GetDataListAsync(SelectRequest.FromRequest(srequest), info.DataListId);
            if (dataList.Result == null)
                return SelectResponse.CreateErrorResponse("404", "DataList Not Found");

            var parameters = new List<Parameter>();
            var query = dataList.Result.QueryString;
            // May rewrite the query and add parameters through the ref arguments, before any
            // dynamic filter appends its own parameters.
            if (dataList.Result.HasIdentityFilter) _datalistManager.GetIdentityParameters(srequest, ref query, ref parameters);

            var filter = srequest.Filter();
            // A null viewer Filter counts as no filters. Each filter returns both an expression
            // and the updated parameter list, and the first failing filter aborts the whole run
            // with a 417.
            foreach (DynamicFilters dynamicFilter in obj.Filter ?? new List<DynamicFilters>())
            {
                var expression = await GetParametersAsync(srequest, dynamicFilter, info.ReportId, false, 0, parameters);
                if (expression.Status != ResponseStatus.Success)
                    return SelectResponse.CreateErrorResponse("417", expression.Message);
                filter &= expression.Result.Expression;
                parameters = expression.Result.Parameters;
            }
            // The report's own static filter (a query builder rule), then the viewer's: a rule too,
            // or a plain condition on the report's rows (a data API's, its {parameters} filled in).
            if (!string.IsNullOrEmpty(info.StaticFilter) && info.StaticFilter != "[]" && !obj.SkipStaticFilter)
                filter &= await GetStaticFiltersAsync(srequest, new Requests.Report { ReportId = info.ReportId, DataListId = info.DataListId, StaticFilter = info.StaticFilter }, info.ReportId, info.EnableInsideWhere);
            if (!string.IsNullOrEmpty(obj.StaticFilter) && obj.StaticFilter != "[]")
            {
                // Text containing "condition" anywhere is treated as a rule. Otherwise it is
                // pasted in as SQL: "status = 1" gives "select * from (<query>) staticfilter where
                // status = 1".
                if (obj.StaticFilter.Contains("condition"))
                    filter &= await GetStaticFiltersAsync(srequest, new Requests.Report { ReportId = info.ReportId, DataListId = info.DataListId, StaticFilter = obj.StaticFilter }, info.ReportId, info.EnableInsideWhere);
                else
                    query = "select * from (" + query + ") staticfilter where " + obj.StaticFilter;
            }
            // The combined filter is stored on the request only after every part is ANDed in, so
            // the query below sees all of them.
            srequest.Filter(filter);

            // The viewer's SortColumn wins whenever it is non-empty. For example, an empty
            // SortColumn with the report's SortColumns set sorts by the report's columns, and "[]"
            // means no sort.
            var sortColumns = !string.IsNullOrEmpty(obj.SortColumn) ? obj.SortColumn : info.SortColumns;
            if (!string.IsNullOrEmpty(sortColumns) && sortColumns != "[]") GetSorting(srequest, sortColumns);
            // Paging is set only for a positive pageSize; otherwise the request's own paging stays
            // as it is.
            if (obj.pageSize > 0) srequest.SetPaging(obj.page, obj.pageSize);

            var options = new SelectOptions { Query = query, Parameters = parameters, IsWhere = info.IsWhere };
            if (IsJson)
                return await GetJsonAsync(srequest, "", options);
            return await GetAsDataTableAsync(srequest, options, new Dictionary<long, string>(), parameters);
        }

        /// <summary>
        /// The report's rows as a DataTable (exports and templates).
        /// </summary>
        public async Task<object> GetTableDataAsync(ActionRequest request, ReportViewer obj)
        {
            // Changes the caller's viewer object, forcing the DataTable route. The result is null
            // when GetReportDataAsync returns an error.
            obj.IsJson = false;
            var response = await GetReportDataAsync(request, obj);
            return response.Result?.ReportDataTable;
        }

        /// <summary>
        /// A found report comes back with its columns, which the viewers and exports read.
        /// </summary>
        private async Task<SelectResponse<Infos.Report>> WithColumnsAsync(SelectRequest request, SelectResponse<Infos.Report> response)
        {
            // Columns are fetched only for a successful, non-null report. A null column result
            // becomes an empty list, so readers of ReportColumns never meet null.
            if (response.Status == ResponseStatus.Success && response.Result != null)
            {
                var columns = await GetReportColumnsAsync(SelectRequest.FromRequest(request), response.Result.ReportId);
                response.Result.ReportColumns = columns.Result ?? new List<Infos.ReportColumn>();
            }
            return response;
        }
    }
}
