/*
 * Loads and rewrites report records inside request transactions: a column's data-list column name,
 * a report's stored query, its status and its generated JSON. Stored report columns are turned
 * into a report request. GetPreviewQueryAsync builds SQL from that request, and the result is
 * saved back as the report's query. The batch path runs this for many reports by unique id and
 * then calls a database function to rebuild the report JSON. Each writing method opens a
 * transaction through its request and commits or rolls back only when StartedLocal shows that it
 * opened that transaction itself, so an outer caller's transaction is left for the caller to
 * finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.Extensions.Configuration;
using System.Net.Mail;
using System.Net.Mime;
using System.Dynamic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Data.SqlTypes;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers;
using Ellano.Platform.Objects;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using System.Web;
using System.IO.Compression;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Common;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Data-list helper used by ReportQueryAsync for custom-filter, identity-parameter and
        /// currency placeholder substitution, and by the batch query update for custom filters.
        /// </summary>
        private readonly DataSources.Managers.IDataListManager _datalistManager;
        /// <summary>
        /// Loads one report column and sets its DlColumnName. A missing column id still commits and
        /// reports success, because only the save is skipped. Any exception rolls back a locally
        /// started transaction and is returned as error code "1" with the exception message
        /// appended.
        /// </summary>
        public async Task<ActionResponse> UpdateReportDlColumnAsync(ActionRequest request, long ReportColumnId, string DlColumnName)
        {

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {

                    // The lookup is bound to the request's transaction, so it sees rows already
                    // written earlier in the same transaction.
                    SelectRequest sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    var rccol = await _repository.GetAsync<ReportColumnEntity>(sRequest, ReportColumnId);
                    if (rccol != null)
                    {
                        rccol.DlColumnName = DlColumnName;
                        await _repository.SaveAsync<ReportColumnEntity>(request, rccol);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("Updated successfully");
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("1", "Error in update." + ex.Message);
                }
            }
        }
        /// <summary>
        /// Runs a report's generated SQL once as a test and, only if the run succeeds, stores the
        /// generated SQL as the report's query. Returns an error if the report has no columns, if
        /// query generation fails, or if execution fails.
        /// </summary>
        private async Task<SelectResponse> ReportQueryAsync(SelectRequest srequest, long ReportId, long DataListId, string ReplaceQueryString, DataSources.Infos.DataList datalistInfo)
        {
            // A separate action request carrying only the identity is used for the final query
            // save, not the select request.
            ActionRequest arequest = new ActionRequest { Identity = srequest.Identity };

            long tenantid = srequest.Identity.TenantId;
            List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
            var rcolInfo = await GetReportColumnsAsync(srequest, ReportId);
            if (rcolInfo.Result != null)
            {
                // Each stored column is copied field by field into a request-shaped column, so
                // GetPreviewQueryAsync can build SQL the same way it does for an edited report.
                List<Analytics.Requests.ReportColumn> rptColList = new List<Analytics.Requests.ReportColumn>();
                foreach (var rc in rcolInfo.Result)
                {
                    var rptColObj = new Analytics.Requests.ReportColumn();
                    rptColObj.ReportColumnName = rc.ReportColumnName;
                    rptColObj.AliasName = rc.AliasName;
                    rptColObj.DataType = rc.DataType;
                    rptColObj.AggrFuncId = rc.AggrFuncId;
                    rptColObj.ColumnValue = rc.ColumnValue;
                    rptColObj.ColumnFormat = rc.ColumnFormat;
                    rptColObj.DlColumnName = rc.DlColumnName;
                    rptColObj.Isvisible = rc.Isvisible;
                    rptColList.Add(rptColObj);
                }
                var rptObj = new Analytics.Requests.Report();
                rptObj.ReportId = ReportId;
                rptObj.ReplaceQueryString = ReplaceQueryString;
                rptObj.ReportColumns = rptColList;
                // IsSaveReport is set to true, matching the flag used by the batch update path
                // below.
                rptObj.IsSaveReport = true;
                var sql = await GetPreviewQueryAsync(srequest, rptObj);
                if (sql.Status == ResponseStatus.Error)
                {
                    return SelectResponse.CreateErrorResponse(sql.Code, sql.Message);
                }
                string query = sql.Result;
                if (!string.IsNullOrEmpty(datalistInfo.CustomFilters))
                {
                    // Custom filters are substituted only when the data list defines some; the
                    // data-list type selects how they are applied.
                    query = _datalistManager.ReplaceCustomFiltersAsync(datalistInfo.DataListTypeId, datalistInfo.CustomFilters, query);
                }
                // With an identity filter, identity values are written into the query and
                // parameter list through the ref arguments.
                if (datalistInfo.HasIdentityFilter) _datalistManager.GetIdentityParameters(srequest, ref query, ref parameters);
                string _params = datalistInfo.Parameters;
                if (!string.IsNullOrEmpty(datalistInfo.Parameters)) _params = datalistInfo.Parameters.Trim();
                if (!string.IsNullOrEmpty(_params))
                {
                    // FromDate is today at midnight. ToDate is the current moment plus one day,
                    // time of day included. Both use a 12-hour clock with an AM/PM marker, so
                    // midnight prints as 12:00:00 AM.
                    string FromDate = DateTime.Now.Date.ToString("yyyy/MM/dd hh:mm:ss tt");
                    string ToDate = DateTime.Now.AddDays(1).ToString("yyyy/MM/dd hh:mm:ss tt");
                    ReplaceDates(ref query, _params, FromDate, ToDate);
                }
                // Any leftover where placeholder is removed, so the query runs without that extra
                // filter.
                if (query.Contains("{{where}}"))
                {
                    query = query.Replace("{{where}}", "");
                }
                if (query.Contains("{rolesetting"))
                {
                    // Role-setting placeholders are resolved with two empty strings as the extra
                    // arguments.
                    query = GetRoleSetting(query, "", "");
                }
                query = _datalistManager.ReplaceCurrencyParametersAsync(srequest, query);
                int decimals = srequest.Identity.GetSetting<int>("roundoff");
                // A roundoff setting of 0 falls back to 2 decimals. With a setting of 4,
                // "@decimalroundoff" becomes "decimal(18,4)" and "@roundoff" becomes "4".
                decimals = decimals == 0 ? 2 : decimals;
                if (query.Contains("@decimalroundoff"))
                {
                    query = query.Replace("@decimalroundoff", "decimal(18," + decimals.ToString() + ")");
                }
                if (query.Contains("@roundoff"))
                {
                    query = query.Replace("@roundoff", decimals.ToString());
                }
                SelectOptions options = new SelectOptions { DefaultSort = null, Parameters = parameters, Query = query, __TableName = "" };
                // Paging is set to page 1 with size 0 for this test run.
                srequest.SetPaging(1, 0);
                if (datalistInfo.IsCommon)
                {
                    // Common data lists are read with tenant id 0. The caller's tenant id is saved
                    // in tenantid first and written back in the finally block, so the shared
                    // identity is restored even when the query throws.
                    srequest.Identity.TenantId = 0;
                }
                dynamic jsonData;
                try
                {
                    jsonData = await GetJsonAsync(srequest, new Dictionary<long, string>(), options);
                }
                catch (Exception ex)
                {
                    // An exception during execution becomes an error response holding only the
                    // exception message.
                    return new SelectResponse { Status = ResponseStatus.Error, Message = ex.Message };
                }
                finally
                {
                    if (datalistInfo.IsCommon)
                    {
                        srequest.Identity.TenantId = tenantid;
                    }
                }
                if (jsonData.Status == ResponseStatus.Success)
                {
                    // The text saved is sql.Result, the query as generated, not the copy with
                    // placeholders substituted above. The success message is returned without
                    // checking the save's response.
                    await UpdateReportQueryAsync(arequest, ReportId, sql.Result);
                    return new SelectResponse { Status = ResponseStatus.Success, Message = "Report Executed" };
                }
                return new SelectResponse { Status = ResponseStatus.Error, Message = "Report Not Executed" };
            }
            return new SelectResponse { Status = ResponseStatus.Error, Message = "ReportColumns Not Found" };

        }
        /// <summary>
        /// Loads a report by id and overwrites its ReportQuery. A missing report still commits and
        /// returns success. Exceptions roll back a locally started transaction and come back as
        /// error code "1".
        /// </summary>
        public async Task<ActionResponse> UpdateReportQueryAsync(ActionRequest request, long ReportId, string ReportQuery)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {

                    SelectRequest sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    var report = await _repository.GetAsync<ReportEntity>(sRequest, ReportId);
                    if (report != null)
                    {
                        report.ReportQuery = ReportQuery;
                        await _repository.SaveAsync<ReportEntity>(request, report);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("Updated successfully");
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("1", "Error in update." + ex.Message);
                }
            }
        }

        /// <summary>
        /// Calls a database function for one report and returns its rows as JSON. The id is a long,
        /// so it is written straight into the SQL text as digits. The request is sorted by a column
        /// named after the function, the same name given as DefaultSort.
        /// </summary>
        public async Task<object> UpdateDataListColumnIdsIntoReportColumnValuesAsync(SelectRequest srequest, long ReportId)
        {
            string sql = "select * from fn_updatedatalistcolumnidsintoreportcolumnvalues(" + ReportId + ")";
            SelectOptions options = new SelectOptions { DefaultSort = "fn_updatedatalistcolumnidsintoreportcolumnvalues", Parameters = null, Query = sql, __TableName = "" };
            srequest.SortBy(new SortList {
                    new Ellano.Data.Sorting.Sort("fn_updatedatalistcolumnidsintoreportcolumnvalues", SortOrder.Ascending)
                });
            return await GetJsonAsync(srequest, "", options);
        }
        /// <summary>
        /// Same pattern as the method above, calling the function that rebuilds a report's JSON in
        /// the database.
        /// </summary>
        public async Task<object> UpdateReportJsonAsync(SelectRequest srequest, long ReportId)
        {
            string sql = "select * from fn_updatereportjson(" + ReportId + ")";
            SelectOptions options = new SelectOptions { DefaultSort = "fn_updatereportjson", Parameters = null, Query = sql, __TableName = "" };
            srequest.SortBy(new SortList {
                    new Ellano.Data.Sorting.Sort("fn_updatereportjson", SortOrder.Ascending)
                });
            return await GetJsonAsync(srequest, "", options);
        }
        /// <summary>
        /// Sets a report's status and then regenerates its report JSON. A missing report id commits
        /// and returns success without any change. This method has no catch block, so exceptions
        /// from the repository reach the caller.
        /// </summary>
        [ActionMethodAttribute(ApiName = "update report status", AppName = "platform", Description = "update reportstatus", UniqueName = "ellano_navigation_reports_updatereportstatus", MethodName = "updatereportstatus", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid", ParamName2 = "statusid")]
        public async Task<ActionResponse> UpdateReportStatusAsync(ActionRequest request, long ReportId, int StatusId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                var report = await _repository.GetAsync<ReportEntity>(sRequest, ReportId);
                if (report != null)
                {
                    report.statusid = StatusId;
                    var res = await _repository.SaveAsync<ReportEntity>(request, report);
                    if (res.Status == ResponseStatus.Success)
                    {
                        // The JSON is built only after the status save succeeded. If
                        // GetReportJsonAsync returns no result, the stored JSON is left as it was.
                        var rptjson = await GetReportJsonAsync(sRequest, ReportId);
                        if (rptjson.Result != null)
                        {
                            // The entity is read again before ReportJson is set, so the save
                            // starts from the row as it stands after the status update.
                            var reportJson = await _repository.GetAsync<ReportEntity>(sRequest, ReportId);
                            reportJson.ReportJson = rptjson.Result;
                            await _repository.SaveAsync<ReportEntity>(request, reportJson);
                        }
                    }
                    else
                    {
                        // The rollback happens only when this method opened the transaction.
                        // An error response is then returned to the caller.
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("1", "Error in update.");
                    }
                }

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Report Status Updated Successfully");
            }
        }
        /// <summary>
        /// Sets one status on many reports with one stored-procedure call, then refreshes the
        /// cached report object of each id.
        /// </summary>
        [ActionMethodAttribute(ApiName = "update reports status", ParamName1 = "reportids", ParamName2 = "statusid", AppName = "platform", Description = "update reports status", UniqueName = "ellano_navigation_reports_update_reports_status", MethodName = "update_reports_status", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateReports_StatusAsync(ActionRequest actionRequest, long[] ReportIds, int StatusId)
        {
            // The work runs on a new ActionRequest that carries only the caller's identity, not on
            // the caller's request object.
            ActionRequest arequest = new ActionRequest { Identity = actionRequest.Identity };

            using (var requestTrans = await arequest.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
                // The id array is passed whole as one procedure parameter. An empty array still
                // calls the procedure, and then no refresh runs.
                parameters.Add(new Ellano.Data.Parameter("p_reportids", ReportIds));
                parameters.Add(new Ellano.Data.Parameter("p_statusid", StatusId));

                var proc_result = await _repository.ExecuteProcedureAsync(arequest, "sp_update_reports_status", parameters);

                if (proc_result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal) await arequest.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("1", "Error in update.");
                }
                // Refreshes run one at a time in array order, after the procedure has succeeded
                // and before the commit.
                for (int i = 0; i < ReportIds.Length; i++)
                {
                    await RefreshStaticReportObjAsync(srequest, ReportIds[i]);
                }

                if (requestTrans.StartedLocal) await arequest.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Report Status Updated Successfully");
            }
        }
        /// <summary>
        /// Reads the "reports" member of the posted object, turns its string form into a list of
        /// report unique ids, and rebuilds each report's query. A null value returns error code
        /// "500". The dictionary indexer throws if the member is absent.
        /// </summary>
        [ActionMethodAttribute(ApiName = "update reportquerybyuniqueid", AppName = "platform", Description = "update reportquerybyuniqueid", UniqueName = "ellano_navigation_reports_reportquerybyuniqueid", MethodName = "updatereportquerybyuniqueid", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateReportQueryByUniqueIdAsync(ActionRequest request, ExpandoObject obj)
        {
            IDictionary<string, object> dictObj = obj;
            var reps = dictObj["reports"];
            if (reps == null)
            {
                return ActionResponse.CreateErrorResponse("500","error");
            }
            var UniqueIds = reps.ToString().DeserializeJson<List<string>>();

            return await UpdateReportQueryAsync(request, UniqueIds);
        }
        /// <summary>
        /// Rebuilds the stored query and JSON of each report named by unique id. Unknown ids,
        /// reports without columns and reports whose query generation fails are skipped. A null
        /// list commits and returns success, so the response gives no sign of skipped reports.
        /// </summary>
        public async Task<ActionResponse> UpdateReportQueryAsync(ActionRequest request, List<string> UniqueIds)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                if (UniqueIds != null)
                {
                    // Reports are handled in list order and duplicates are processed again. Every
                    // save and JSON rebuild takes part in the transaction opened above.
                    foreach (var rpt_uniqueid in UniqueIds)
                    {
                        var reportInfo = await GetReportAsync(srequest, rpt_uniqueid);
                        if (reportInfo.Result != null)
                        {
                            var reportCols = await GetReportColumnsAsync(srequest, reportInfo.Result.ReportId);
                            if (reportCols.Result != null)
                            {
                                List<Analytics.Requests.ReportColumn> rptColList = new List<Analytics.Requests.ReportColumn>();
                                foreach (var rc in reportCols.Result)
                                {
                                    var rptColObj = new Analytics.Requests.ReportColumn();
                                    rptColObj.ReportColumnName = rc.ReportColumnName;
                                    rptColObj.AliasName = rc.AliasName;
                                    rptColObj.DataType = rc.DataType;
                                    rptColObj.AggrFuncId = rc.AggrFuncId;
                                    rptColObj.ColumnValue = rc.ColumnValue;
                                    rptColObj.ColumnFormat = rc.ColumnFormat;
                                    rptColObj.DlColumnName = rc.DlColumnName;
                                    rptColObj.Isvisible = rc.Isvisible;
                                    rptColList.Add(rptColObj);
                                }
                                var rptObj = new Analytics.Requests.Report();
                                rptObj.ReportId = reportInfo.Result.ReportId;
                                rptObj.ReplaceQueryString = reportInfo.Result.ReplaceQueryString;
                                rptObj.ReportColumns = rptColList;
                                rptObj.IsSaveReport = true;
                                var sql = await GetPreviewQueryAsync(srequest, rptObj);
                                if (sql.Status == ResponseStatus.Error)
                                    continue;
                                string query = sql.Result;
                                if (!string.IsNullOrEmpty(reportInfo.Result.CustomFilters)) query = _datalistManager.ReplaceCustomFiltersAsync(reportInfo.Result.DataListTypeId, reportInfo.Result.CustomFilters, query);
                                // The saved text is sql.Result, the query as generated. After the
                                // save, the database function rebuilds the report's JSON.
                                await UpdateReportQueryAsync(request, reportInfo.Result.ReportId, sql.Result);
                                await UpdateReportJsonAsync(srequest, reportInfo.Result.ReportId);
                            }
                        }
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Report updated successfully");
            }
        }
        /// <summary>
        /// Maps an ExpOp value to an integer expression id. The numbers do not follow case order:
        /// GREATER_THAN gives 6 and BETWEEN gives 7, and IS_NULL gives 11 while IS_NOT_NULL gives
        /// 10. No case gives 13, and any value not listed keeps the starting 1, the same id as
        /// EQUALS.
        /// </summary>
        protected int GetExpression(ExpOp ExpName)
        {
            int eid = 1;
            switch (ExpName)
            {
                case ExpOp.EQUALS:
                    eid = 1;
                    break;
                case ExpOp.NOT_EQUALS:
                    eid = 2;
                    break;
                case ExpOp.LESS_THAN:
                    eid = 3;
                    break;
                case ExpOp.LESS_THAN_OR_EQUALS:
                    eid = 4;
                    break;
                case ExpOp.LIKE:
                    eid = 5;
                    break;
                case ExpOp.BETWEEN:
                    eid = 7;
                    break;
                case ExpOp.GREATER_THAN:
                    eid = 6;
                    break;
                case ExpOp.GREATER_THAN_OR_EQUALS:
                    eid = 8;
                    break;
                case ExpOp.IN:
                    eid = 9;
                    break;
                case ExpOp.IS_NULL:
                    eid = 11;
                    break;
                case ExpOp.IS_NOT_NULL:
                    eid = 10;
                    break;
                case ExpOp.NOTIN:
                    eid = 12;
                    break;
            }
            return eid;
        }
    }
}
