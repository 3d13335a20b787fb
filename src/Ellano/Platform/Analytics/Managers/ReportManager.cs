/*
 * Rebuilds report data from stored data lists and serves report previews, as one part of a partial
 * report manager class. For a preview, GetReportInfofromApiAsync loads the report's columns. It
 * ANDs an optional search over the report's search columns onto the request filter, applies the
 * stored sort order and hands off to GetPreviewFromExapiAsync. That method fetches a page from an
 * external API and keeps only the report's columns. For a column refresh,
 * UpdateDatalistColumnStringAsync cuts each data list query into its column list and a
 * "{{columns}}" template and saves both. It then calls ReportDLColumnAsync to realias each
 * dependent report's columns, rebuild its query and refresh its JSON. Lookups that find nothing
 * end the run with a Failure response, so later data lists or reports in that loop are not
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Turns each record of the external API page into a dictionary holding only the properties
        /// whose names match a report column, ignoring case.
        /// </summary>
        private async Task<object> GetPreviewFromExapiAsync(SelectRequest srequest, long datalistid, List<Ellano.Platform.Analytics.Requests.ReportColumn> reportColumns, int Page, int PageSize)
        {
            List<object> finalresponse = new();

            // The response is dynamic and read by key: "Data" holds the records and "Count" is
            // copied to TotalRecords; a null "Data" gives a 404 response with no data.
            dynamic response = await _datalistManager.GetDataFromExternalApiAsync(srequest, datalistid, Page, PageSize);
            if (response["Data"] != null)
            {
                foreach (var columns in response["Data"])
                {
                    // Properties are read by reflection on each record's runtime type, so only
                    // public properties of that type can match; the dictionary keys are the
                    // lowercased property names.
                    Type t = columns.GetType();
                    PropertyInfo[] info = t.GetProperties();
                    Dictionary<dynamic, dynamic> dc = new();
                    int count = 0;
                    foreach (var eachcolumn in info)
                    {

                        // Matching lowercases both sides, so a property "FirstName" matches report
                        // column "firstname"; only whether a match exists is used, not the
                        // selected name.
                        var value = (reportColumns.Where(x => x.ReportColumnName.ToLower() == eachcolumn.Name.ToLower()).Select(u => u.ReportColumnName)).FirstOrDefault();
                        if (value != null)
                        {
                            count = count + 1;
                            dc.Add(eachcolumn.Name.ToLower(), eachcolumn.GetValue(columns));
                            // Stops scanning properties once as many matches as report columns are
                            // found; with three report columns, a record's remaining properties
                            // are skipped after the third hit.
                            if (count == reportColumns.Count) break;
                        }
                    }
                    // A record with no matching properties still adds an empty dictionary, so
                    // there is one dictionary per record on the page.
                    finalresponse.Add(dc);
                }


                // The rows are serialized to a JSON string inside Json.Data, while TotalRecords
                // carries the API's count rather than the number of rows returned.
                return new SelectResponse<Json>()
                {
                    Code = "200",
                    TotalRecords = response["Count"],
                    Result = new Json { Data = System.Text.Json.JsonSerializer.Serialize(finalresponse) }

                };
            }
            else
            {
                return new SelectResponse<Json>()
                {
                    Code = "404",
                    Result = new Json { Data = null }

                };

            }
        }
        /// <summary>
        /// Returns null when the report has no columns, an error response with code 417 when a
        /// search term is given but the report defines no search columns, and otherwise the preview
        /// response.
        /// </summary>
        public async Task<object> GetReportInfofromApiAsync(SelectRequest srequest, Report info, Ellano.Platform.Analytics.Requests.ReportViewer obj)
        {
            var columns = await GetReportColumnsAsync(srequest, info.ReportId);
            if (columns.Result != null)
            {
                List<Ellano.Platform.Analytics.Requests.ReportColumn> reportcolumns = new();
                foreach (var dataresult in columns.Result)
                {
                    Ellano.Platform.Analytics.Requests.ReportColumn objects = new();
                    // Column and alias names are lowercased here so they line up with the
                    // lowercased keys the preview builds.
                    objects.ReportColumnName = dataresult.ReportColumnName.ToLower();
                    objects.DisplayText = dataresult.DisplayText;
                    objects.AliasName = dataresult.AliasName.ToLower();
                    reportcolumns.Add(objects);
                }

                if (!string.IsNullOrEmpty(obj.SearchTerm))
                {
                    // Starts from the request's current filter so the search narrows, rather than
                    // replaces, any filter already set.
                    Exp _exp = srequest.Filter();
                    var SearchColumns = info.SearchColumns;
                    if (!string.IsNullOrEmpty(SearchColumns))
                    {
                        // Search columns are stored as a pipe-separated list; outer pipes are
                        // trimmed first, so "|name|city|" gives ["name", "city"].
                        var SearchCols = SearchColumns.Trim('|').Split('|');
                        Exp _searchExp = null;

                        for (int i = 0; i < SearchCols.Length; i++)
                        {
                            // The search columns are ORed together and the group is then ANDed
                            // onto the existing filter as "existing AND (col1 OR col2)".
                            if (i == 0)
                                _searchExp = Exp.Like(SearchCols[i].ToString(), obj.SearchTerm);
                            else
                                _searchExp |= Exp.Like(SearchCols[i].ToString(), obj.SearchTerm);

                        }
                        _exp &= _searchExp;
                    }
                    else
                        return ActionResponse<Report>.CreateErrorResponse("417", "search columns are null");
                    srequest.Filter(_exp);
                }
                // SortColumns holds a JSON array of objects with "Name" and "Order" keys; each
                // item becomes one Sort in list order, so the first item is the primary sort.
                List<Dictionary<string, string>> _obj = JsonHelper.DeserializeJson<List<Dictionary<string, string>>>(info.SortColumns);
                SortList _sortlist = new();
                foreach (Dictionary<string, string> item in _obj)
                {
                    SortOrder sortOrder = SortOrder.Ascending;
                    // Only an Order string equal to the enum name "Descending" sorts descending;
                    // any other value, including "desc", sorts ascending.
                    if (item["Order"] == SortOrder.Descending.ToString())
                        sortOrder = SortOrder.Descending;
                    Sort scol = new(item["Name"], sortOrder);
                    _sortlist.Add(scol);
                    // The growing list is set on the request on each pass, so after the loop it
                    // holds every sort column.
                    srequest.SortBy(_sortlist);
                }
                //getting data from api
                return await GetPreviewFromExapiAsync(srequest, info.DataListId, reportcolumns, obj.page, obj.pageSize);
            }
            else
                return null;
        }
        /// <summary>
        /// Exposes the column-string refresh as a named select method taking the report id as its
        /// one parameter.
        /// </summary>
        [SelectMethod(ApiName = "datalist column string", AppName = "platform", Description = "datalist column string", UniqueName = "ellano_navigation_reports_datalistcolumnstring", MethodName = "datalistcolumnstring", ParamName1 = "reportid", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse> UpdateDatalistColumnStringApiAsync(SelectRequest srequest, long ReportId)
        {
            return await UpdateDatalistColumnStringAsync(srequest, ReportId);
        }
        public async Task<SelectResponse> UpdateDatalistColumnStringAsync(SelectRequest srequest, long ReportId)
        {
            ActionRequest request = ActionRequest.FromRequest(srequest);
            var ReportData = new SelectResponse();
            SelectResponse<List<DataList>> datalistInfo = new SelectResponse<List<DataList>>();
            // A report id of 0 refreshes every data list returned for the data-source argument 1
            // and all of their reports; a non-zero id limits the run to that report's own data
            // list.
            if (ReportId == 0)
            {
                datalistInfo = await _datalistManager.GetDataListByDataSourcesAsync(srequest, 1);
            }
            else
            {
                //getting report name from reportId
                var reportinfo = await GetReportAsync(srequest, ReportId);
                if (reportinfo.Result == null)
                {
                    return new SelectResponse { Result = null, Message = "Report Not Found", Status = ResponseStatus.Failure };
                }
                datalistInfo = await _datalistManager.GetDataListByDataSourceAsync(srequest, 1, reportinfo.Result.DataListId);
            }
            if (datalistInfo.Result == null)
            {
                return new SelectResponse { Result = null, Message = "DataList Not Found", Status = ResponseStatus.Failure };
            }
            // ReportData is overwritten for each data list, so the result reflects the last one
            // processed; an empty query stops the loop with a failure at that data list.
            foreach (var dl in datalistInfo.Result)
            {
                string datalistcolumns = "";
                string replacedatalistquery = "";
                if (!string.IsNullOrEmpty(dl.QueryString))
                {
                    string QueryString = dl.QueryString.ToLower();
                    string selectstr = "select";
                    string fromstr = "from ";
                    // Both positions come from the lowercased copy, so matching is
                    // case-insensitive; if "select" is absent IndexOf gives -1 and Pos1 becomes 5,
                    // e.g. "a from t" would take characters from index 5. The search for "from "
                    // skips text inside parentheses or quotes, so a subquery in the column list
                    // does not end it.
                    int Pos1 = QueryString.IndexOf(selectstr) + selectstr.Length;
                    int Pos2 = DataListManager.IndexOfTopLevel(QueryString, fromstr);
                    // A query with no top-level "from " is skipped without any update or error.
                    if (Pos2 > -1)
                    {
                        var queryAfterFrom = QueryString.Substring(Pos2 + fromstr.Length); //getting the part of the query after from
                        // Example: "select id, name from users" gives Pos1 = 6 and Pos2 = 16, so
                        // the columns are " id, name " and queryAfterFrom is "users".
                        datalistcolumns = QueryString.Substring(Pos1, Pos2 - Pos1); //getting columns from query of datalist
                        // The saved query template keeps the literal "{{columns}}" token where the
                        // column list was, e.g. "select {{columns}} from users".
                        replacedatalistquery = selectstr + " {{columns}} " + fromstr + queryAfterFrom;
                        replacedatalistquery.Replace("{{columns}}", datalistcolumns);
                        //updatedatalists columnstr and query string in datalist
                        var res = await _datalistManager.UpdateDatalistStringAsync(request, dl.DataListId, datalistcolumns, replacedatalistquery);
                        if (res.Status == ResponseStatus.Failure)
                        {
                            return new SelectResponse { Result = null, Message = res.Message, Status = res.Status };
                        }
                        // The data list's own columns are then rebuilt from the whole lowercased
                        // query and the extracted column string, keeping its app id, custom
                        // filters and parameters.
                        Ellano.Platform.DataSources.Requests.DataList dtobj = new();

                        dtobj.DataListId = dl.DataListId;
                        dtobj.QueryString = QueryString;
                        dtobj.ColumnString = datalistcolumns;
                        dtobj.InstalledAppId = dl.InstalledAppId;
                        dtobj.CustomFilters = dl.CustomFilters;
                        dtobj.Parameters = dl.Parameters;
                        await _datalistManager.UpdateDataListColumnsAsync(request, dtobj, false, false);
                        // Reports on this data list are then realiased and their queries rebuilt
                        // from the template.
                        ReportData = await ReportDLColumnAsync(srequest, dl.DataListId, datalistcolumns, ReportId, replacedatalistquery, dl);
                    }
                }
                else
                {
                    return new SelectResponse { Status = ResponseStatus.Failure, Message = "DataList Query Not Exist" };
                }
            }
            return new SelectResponse { Status = ReportData.Status, Message = ReportData.Message };
        }
        /// <summary>
        /// For each report on the data list, or only the given one when ReportId is non-zero,
        /// rewrites every report column as "expression as alias" using the data list's column
        /// string. It then rebuilds the report query and, only if that succeeds, refreshes column
        /// ids and report JSON.
        /// </summary>
        public async Task<dynamic> ReportDLColumnAsync(SelectRequest srequest, long DataListId, string ColumnString, long ReportId, string ReplaceQueryString, DataList datalistInfo)
        {
            ActionRequest arequest = ActionRequest.FromRequest(srequest);
            var ReportData = new SelectResponse();
            SelectResponse FailedData = null;
            SelectResponse<List<Report>> reportInfo = new SelectResponse<List<Report>>();
            if (ReportId != 0)
                reportInfo = await GetReportByDataListAndReportIdAsync(srequest, DataListId, ReportId);
            else
                reportInfo = await GetReportsByDataListIdAsync(srequest, DataListId);
            if (reportInfo.Result != null)
            {

                foreach (var rptinfo in reportInfo.Result)
                {
                    //getting columns of reports
                    var reportcolInfo = await GetReportColumnsAsync(srequest, rptinfo.ReportId);
                    if (reportcolInfo.Result != null)
                    {
                        string DColumnName = "";
                        for (int i = 0; i < reportcolInfo.Result.Count; i++)
                        {
                            var colinfo = reportcolInfo.Result[i];
                            // GetColumnName looks up the report column's entry in the column
                            // string; an empty result means the column is not in the data list's
                            // select.
                            string Col = _datalistManager.GetColumnName(ColumnString, colinfo.ReportColumnName);
                            if (!string.IsNullOrEmpty(Col))
                            {
                                string As = "as ";
                                string ColName = "";
                                // Drops any existing alias after the last "as ", so "u.first_name
                                // as fname" with alias "firstname" becomes "u.first_name as
                                // firstname".
                                if (Col.LastIndexOf(As) > -1)
                                    ColName = Col.Substring(0, Col.LastIndexOf(As)).Trim();
                                else
                                    ColName = Col;
                                DColumnName = ColName + " as " + colinfo.AliasName; //providing alias name
                            }
                            else
                            {
                                //if reportcolumnname does not exist in columnstr ,providing alias name without any changes
                                DColumnName = colinfo.ReportColumnName + " as " + colinfo.AliasName;
                            }
                            //updating report dl columns with proper columnstr
                            await UpdateReportDlColumnAsync(arequest, colinfo.ReportColumnId, DColumnName.Trim());
                        }
                    }
                    else
                    {
                        // A report with no columns ends the whole run here, so reports after it in
                        // the list are not processed.
                        return new SelectResponse { Status = ResponseStatus.Failure, Message = "ReportCoulumns Not Found" };
                    }
                    //populating  reportquery with report name and columnname
                    ReportData = await ReportQueryAsync(srequest, rptinfo.ReportId, DataListId, ReplaceQueryString, datalistInfo);
                    // Only the first failure is kept, and later reports still run.
                    if (ReportData.Status == ResponseStatus.Failure && FailedData == null)
                        FailedData = ReportData;

                    if (ReportData.Status != ResponseStatus.Failure)
                    {
                        //getting report column alias names with report dl column names
                        await UpdateDataListColumnIdsIntoReportColumnValuesAsync(srequest, rptinfo.ReportId);

                        //Updating Reportjson
                        await UpdateReportJsonAsync(srequest, rptinfo.ReportId);
                       
                    }
                }
            }
            else
            {
                return new SelectResponse { Status = ResponseStatus.Failure, Message = "No Report Found" };
            }
            // Returns the first failed report query, or else the status of the last one.
            if (FailedData != null)
                ReportData = FailedData;
            return new SelectResponse { Status = ReportData.Status, Message = ReportData.Message };
        }

    }
}
