/*
 * Serves report data to the analytics API and provides helpers used when building report queries.
 * The API entry point passes a ReportViewer to GetReportAsync. That method either takes the static
 * path or, when a unique id is given, resolves the id to a report id and then loads data through
 * GetReportDataAsync. The static path loads the data as a DataTable, drops the columns the report
 * marks invisible, renames the rest to their display text and returns the table serialized as
 * JSON. The remaining helpers turn a JSON sort list into request sorting, build column-to-column
 * comparison expressions, and put formatted from/to dates into a query string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;

using Ellano.Core.Helpers;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Newtonsoft.Json;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {
        [ActionMethod(ApiName = "get report info", Description = "get report info", ModuleName = "analytics", MethodName = "reportinfo", PackageName = "ellano", AppName = "platform", UniqueName = "ellano_analytics_reports_getreportinfo")]
        public async Task<object> GetReportApiAsync(ActionRequest request, ReportViewer vObj)
        {

            return await GetReportAsync(request, vObj);

        }
        /// <summary>
        /// Static reports return early, so the unique-id lookup below applies only to non-static
        /// reports.
        /// </summary>
        public async Task<object> GetReportAsync(ActionRequest request, ReportViewer vObj)
        {
            if (vObj.IsStaticReport)
            {
                return await GetStaticReportDataAsync(request, vObj);
            }
            if (!string.IsNullOrEmpty(vObj.UniqueId))
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                long reportId = await GetReportIdByUniqueIdAsync(sRequest, vObj.UniqueId);
                // A unique id that resolves to zero or a negative id leaves ReportId at 0. Page
                // and pageSize are reset to 0 whenever a unique id is supplied, so any paging the
                // caller sent is dropped for this path.
                vObj.ReportId = reportId > 0 ? reportId : 0;
                vObj.page = 0;
                vObj.pageSize = 0;
            }
            return await GetReportDataAsync(request, vObj);
        }

        private async Task<ActionResponse<object>> GetStaticReportDataAsync(ActionRequest request, ReportViewer vObj)
        {
            // ---------------- Get Data ----------------
            vObj.IsJson = false;
            // IsJson is set to false before this call, and the code below works on the
            // ReportDataTable carried by the response.
            var dataResponse = await GetReportDataAsync(request, vObj);

            var dataTable = dataResponse.Result?.ReportDataTable;
            if (dataTable == null)
                return new ActionResponse<object> { Status = ResponseStatus.Error, Message = "No Data Available" };

            // An empty column set is an error only when the report's DataSourceId is 2; for other
            // sources an empty table goes on and is serialized as is.
            if (dataResponse.Result.ReportInfo?.DataSourceId == 2 && dataTable.Columns.Count == 0)
                return new ActionResponse<object> { Status = ResponseStatus.Error, Message = "ReportColumns Not Found" };

            // ---------------- Get Report Columns ----------------
            var srequest = SelectRequest.FromRequest(request);
            var colResult = await GetReportColumnsAsync(srequest, vObj.ReportId);

            if (colResult.Result == null)
                return new ActionResponse<object> { Status = ResponseStatus.Error, Message = "ReportColumns Not Found" };

            // ---------------- Remove hidden columns ----------------
            var hiddenColumns = colResult.Result.Where(h => !h.Isvisible).ToList();
            // Hidden columns are matched by AliasName, falling back to ReportColumnName only when
            // the alias is null (an empty alias is used as is). The first hidden column missing
            // from the table stops processing and returns NullParams, even though columns removed
            // earlier in the loop are already gone from the local table.
            foreach (var hiddenCol in hiddenColumns)
            {
                string colName = hiddenCol.AliasName ?? hiddenCol.ReportColumnName;
                if (dataTable.Columns.Contains(colName))
                {
                    dataTable.Columns.Remove(colName);
                }
                else
                {
                    return new ActionResponse<object> { Result = null, Status = ResponseStatus.NullParams, Message = "AliasName Not Found With " + hiddenCol.ReportColumnName };
                }
            }

            // ---------------- Rename DataTable columns from DisplayText ----------------
            var errorMessages = new List<string>();

            // Columns are matched by AliasName only, so a column whose name equals just a
            // ReportColumnName keeps that name. Renaming to a DisplayText another column already
            // holds throws DuplicateNameException. Each such clash is recorded and the loop goes
            // on, so all clashes are reported together in one error.
            foreach (DataColumn column in dataTable.Columns)
            {
                try
                {
                    var rpCol = colResult.Result.FirstOrDefault(x => x.AliasName == column.ColumnName);
                    if (rpCol != null && !string.IsNullOrEmpty(rpCol.DisplayText))
                    {
                        column.ColumnName = rpCol.DisplayText;
                    }
                }
                catch (DuplicateNameException ex)
                {
                    // The clashing name is taken as the first apostrophe-quoted part of the
                    // exception message.
                    var colName = ex.Message.Split('\'')[1];
                    errorMessages.Add($"Report column {colName} exists more than once, change report column name and try again");
                }
            }

            if (errorMessages.Any())
            {

                return new ActionResponse<object>
                {
                    Status = ResponseStatus.Error,
                    Message = string.Join(" ", errorMessages)
                };
            }

            string reportDataJson = JsonConvert.SerializeObject(dataTable);
            // TotalRecords is the table's row count when counting is enabled, otherwise 0.
            // Removing hidden columns does not change the row count.
            int totalRecordsCount = vObj.IsEnableCount ? dataTable.Rows.Count : 0;

            return new ActionResponse<object>
            {
                Result = reportDataJson,
                Status = ResponseStatus.Success,
                Message = "Success",
                TotalRecords = totalRecordsCount
            };

        }

        

        #region "Database Manager methods"

        /// <summary>
        /// Expects a JSON array of objects that each have Name and Order keys, for example one
        /// element with Name Amount and Order Descending. A missing key throws from the dictionary
        /// indexer.
        /// </summary>
        void GetSorting(SelectRequest srequest, string SortColumns)
        {
            List<Dictionary<string, string>> sortList = SortColumns.DeserializeJson<List<Dictionary<string, string>>>();

            SortList srtList = new SortList();
            foreach (var sort in sortList)
            {
                SortOrder order = SortOrder.Ascending;
                // Only the exact, case-sensitive text Descending selects descending order; any
                // other value, such as desc, sorts ascending.
                if (sort["Order"] == SortOrder.Descending.ToString())
                    order = SortOrder.Descending;

                Sort s = new Sort(sort["Name"], order);
                srtList.Add(s);
                // SortBy is given the same growing list on every pass. After the loop the request
                // is sorted by all entries in their JSON order, with the first entry as the
                // primary sort.
                srequest.SortBy(srtList);
            }
        }

        /// <summary>
        /// Starts from Exp.Empty and combines it with one column-to-column comparison chosen by the
        /// Sequence value. An ExpOpId that matches no case returns Exp.Empty with Success status.
        /// </summary>
        SelectResponse<Exp> GetExpressionForColumnValueTypes(int ExpOpId, string Column1, string Column2)
        {
            Exp finalExp = Exp.Empty;
            switch (ExpOpId)
            {
                case (int)Sequence.NotEqualColumn:
                    finalExp &= !Exp.EqColumns(Column1, Column2);
                    break;
                case (int)Sequence.EqualColumn:
                    finalExp &= Exp.EqColumns(Column1, Column2);
                    break;
                case (int)Sequence.LessThanColumn:
                    finalExp &= Exp.LtColumns(Column1, Column2);
                    break;
                case (int)Sequence.GreaterThanColumn:
                    finalExp &= Exp.GtColumns(Column1, Column2);
                    break;
                case (int)Sequence.LessThanorEqualColumn:
                    finalExp &= (Exp)new LGExp(Column1, Column2, true, true);
                    break;
                case (int)Sequence.GreaterThanorEqualColumn:
                    // A strict less-than comparison is built here and then negated.
                    finalExp &= Exp.LtColumns(Column1, Column2);
                    // finalExp is still Empty before this case, so negating the whole expression
                    // negates only the less-than test, which yields Column1 >= Column2.
                    finalExp = !finalExp;
                    break;
            }
            return new SelectResponse<Exp>() { Result = finalExp, Status = ResponseStatus.Success };
        }
        #endregion

        #region "Helper methods"
        /// <summary>
        /// Formats the from/to dates in the identity's DateFormat, defaulting to yyyy/MM/dd, and
        /// passes them to ReplaceDates, which updates the query by reference.
        /// </summary>
        void ReplaceDatesUsingDateTimeHelper(Platform.Data.Request request, ref string query, string Parameters,string objFromDate,string objToDate)
        {
            string FromDateTime = string.Empty;
            string ToDateTime = string.Empty;
            string DateFormat = string.IsNullOrEmpty(request.Identity.DateFormat) ? "yyyy/MM/dd" : request.Identity.DateFormat;

            // If either date string is empty, both dates come from the identity through
            // DateTimeHelper, so a single supplied date is ignored.
            if (string.IsNullOrEmpty(objFromDate) || string.IsNullOrEmpty(objToDate))
            {
                DateTimeHelper obj = DateTimeHelper.GetFromDateAndTodateByIdentity(request.Identity);
                FromDateTime = obj.FromDate.ToString(DateFormat, CultureInfo.InvariantCulture);
                ToDateTime = obj.ToDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            else
            {
                // Parsing uses the current culture. An unparsable string leaves the value at
                // DateTime.MinValue, which is then formatted like any other date, for example
                // 0001/01/01 under the default format.
                DateTime.TryParse(objFromDate, out DateTime fromDate);
                DateTime.TryParse(objToDate, out DateTime toDate);

                FromDateTime = fromDate.ToString(DateFormat, CultureInfo.InvariantCulture);
                ToDateTime = toDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            ReplaceDates(ref query, Parameters, FromDateTime, ToDateTime);
        }
        #endregion
    }
}
