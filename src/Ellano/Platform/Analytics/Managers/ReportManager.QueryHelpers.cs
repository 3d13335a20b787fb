/*
 * Builds SQL text and bound parameters for report queries and routes report previews to the right
 * data back end. GetPreviewDataAsync goes through GetPreviewAsync, which loads the data list and
 * hands off to an external-API, NsDb or relational preview depending on the list's type and data
 * source. ReplaceParametersAsync decides the date range and turns a pipe-delimited list of
 * parameter names into Parameter objects, taking values from dynamic filters or identity lookups.
 * Pivot fills a Pivot object from flagged report columns, and getIntervalColumnString combines
 * that object with GetDatePart to emit PostgreSQL FILTER aggregates per age bucket.
 * GetDistinctColumnDataAsync substitutes dates and parameters into a data list query textually and
 * returns its distinct column values as JSON.
 */
using Ellano.Data;
using DotNetType = Ellano.Platform.Analytics.Enums.DataType;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Resources;
using Ellano.Security.Principal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.DataSources.Attributes;
using System.Net.Http;
using System.Net.Http.Headers; 
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ellano.Platform.DataSources.Requests;
using System.Data;
using System.Text.Json;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
using Report = Ellano.Platform.Analytics.Requests.Report;
using ReportColumn = Ellano.Platform.Analytics.Requests.ReportColumn;
using DataList = Ellano.Platform.DataSources.Infos.DataList;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// To Get Parameters.
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="Parameters"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async Task<ReplacedParameters> ReplaceParametersAsync(SelectRequest srequest, string Parameters, ReportViewer obj, string sql, bool IsPivotTree, int DataListTypeId, string CustomFilters, List<Parameter> OptionsParams, bool HasIdentityFilter) 
        {

            string format = String.IsNullOrEmpty(srequest.Identity.DateFormat) ? "yyyy/MM/dd" : srequest.Identity.DateFormat;

            // The report's own dates are used only when both are non-empty; if either is missing,
            // the whole range comes from the identity instead.
            var useObjDates = !String.IsNullOrEmpty(obj.FromDate) && !String.IsNullOrEmpty(obj.ToDate);
            DateTime FromDate;
            DateTime ToDate;
            if (useObjDates)
            {
                // TryParse results are ignored, so an unparsable string leaves the out value at
                // DateTime.MinValue and that day becomes the bound.
                DateTime.TryParse(obj.FromDate, out FromDate);
                DateTime.TryParse(obj.ToDate, out ToDate);
                // FromDate is cut back to midnight and ToDate is pushed to 23:59:59.999 so the
                // whole last day falls inside the range; a ToDate of 14:10 on some day becomes the
                // last millisecond of that day.
                FromDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                ToDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, 23, 59, 59, 999);
            }
            else
            {
                var helper = DateTimeHelper.GetFromDateAndTodateByIdentity(srequest.Identity);
                FromDate = helper.FromDate;
                ToDate = helper.ToDate;
            }

            // With an empty sql nothing is bound and the caller's OptionsParams list is returned
            // as it came in.
            if (!string.IsNullOrEmpty(sql))
            {
                bool IsParam = true;
                // For data list type 4, an empty but non-null InputParameters list with no custom
                // filters sets pageSize to 0 and appends " limit 0", so the query returns no rows.
                // Any other combination, including a null InputParameters, clears IsParam and
                // skips all parameter binding below.
                if (DataListTypeId == 4)
                {
                    if (obj.InputParameters != null && obj.InputParameters.Count == 0 && string.IsNullOrEmpty(CustomFilters))
                    {
                        IsParam = true;
                        obj.pageSize = 0;
                        sql = sql + " limit " + obj.pageSize;
                    }
                    else
                    {
                        IsParam = false;
                    }
                }
                var isFromDateToDateReplaced = false;
                // For a saved report, CheckForDateFiltersAsync says whether the date range was
                // already supplied by the report's filters; when Item1 is true, @fromdate and
                // @todate are not bound again below.
                if (obj.ReportId != 0)
                {
                    var response = await CheckForDateFiltersAsync(srequest, obj);

                    isFromDateToDateReplaced = response.Item1;

                    // Concat plus ToList creates a new list, so later Adds go to that copy rather
                    // than the caller's list; when ReportId is 0 the caller's list itself is
                    // mutated.
                    OptionsParams = OptionsParams.Concat(response.Item2).ToList();
                }

                if (IsParam)
                {
                    if (!string.IsNullOrEmpty(Parameters))
                    {
                        // Parameters holds names such as "@fromdate|@todate|@region"; each entry
                        // is trimmed before comparison, and names keep their '@' prefix.
                        string[] date = Parameters.Split("|");
                        // Only non-static filters count as dynamic; a null Filter collection
                        // yields an empty list, which sends every name to the identity branch.
                        var _filters = obj.Filter?.Where(filter => !filter.IsStatic).Select(filter => filter.FilterName).ToList();
                        _filters ??= new List<string>();

                        for (int i = 0; i < date.Length; i++)
                        {
                            var ftdate = date[i].Trim();
                            if (ftdate == "@fromdate" && !isFromDateToDateReplaced)
                            {
                                OptionsParams.Add(new Parameter("@fromdate", FromDate));
                                continue;
                            }
                            else if (ftdate == "@todate" && !isFromDateToDateReplaced)
                            {
                                OptionsParams.Add(new Parameter("@todate", ToDate));
                                continue;
                            }
                            else if (_filters.Count > 0)
                            {
                                if (_filters.Count > 0)
                                {
                                    var dynamicFil = obj.Filter.Find(z => z.FilterName == date[i].Trim());
                                    if (dynamicFil != null)
                                    {
                                        OptionsParams.Add(new Parameter(date[i].Trim(), dynamicFil.ParameterValue));
                                    }
                                    else
                                    {
                                        // sql and OptionsParams are passed by ref, so whatever
                                        // GetIdentityParameters does to them is carried into the
                                        // returned ReplacedParameters.
                                        _datalistManager.GetIdentityParameters(srequest, ref sql, ref OptionsParams, ftdate.Trim('@'));
                                    }
                                }
                            }
                            else if (ftdate != "@fromdate" && ftdate != "@todate")
                            {
                                _datalistManager.GetIdentityParameters(srequest, ref sql, ref OptionsParams, ftdate.Trim('@'));
                            }
                        }
                    }
                    else if (IsPivotTree)
                    {
                        OptionsParams.Add(new Parameter("@fromdate", FromDate));
                        OptionsParams.Add(new Parameter("@todate", ToDate));
                    }
                }
            }

            return new ReplacedParameters
            {
                Sql = sql,
                OptionsParams = OptionsParams
            };
        }

        /// <summary>
        /// Appends a select expression and a matching group-by expression for one column to the two
        /// ref strings. Each piece ends with a comma, so the accumulated strings carry a trailing
        /// comma. Column types other than DateTime and Decimal add nothing.
        /// </summary>
        private void AddDateFormat(string ColumnName, string AliasName, string DateFormat, int DataTypeId, ref string ColumnString, ref string dategroupcolumns)
        {
            string dateFormat = "";
            // "Default" inserts the literal "{{identity_dateformat}}" token into the SQL; an empty
            // or null DateFormat leaves the format as an empty string.
            if (DateFormat == "Default")
            {
                dateFormat = "{{identity_dateformat}}";
            }
            else if (!string.IsNullOrEmpty(DateFormat))
            {
                dateFormat = DateFormat;
            }

            if (DataTypeId == (int)DotNetType.DateTime)
            {
                ColumnString = ColumnString + "to_char(" + ColumnName + ", '" + dateFormat + "') as " + AliasName + ",";
                dategroupcolumns = dategroupcolumns + "to_char(" + ColumnName + ", '" + dateFormat + "') ,";
            }
            else if (DataTypeId == (int)DotNetType.Decimal)
            {
                string MovingColumnName = dateFormat.Substring(dateFormat.IndexOf(".") + 1, (dateFormat.Length - dateFormat.IndexOf(".")) - 1);
                ColumnString = ColumnString + "CAST(trunc(" + ColumnName + "," + MovingColumnName.Length + ") as text) as " + AliasName + ",";
                // The group-by form quotes the precision as a string literal, while the select
                // form passes it as a bare number.
                dategroupcolumns = dategroupcolumns + "trunc(" + ColumnName + ", '" + MovingColumnName.Length + "') ,";
            }
        }
        /// <summary>
        /// Pivot Condition
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="robj"></param>
        /// <returns></returns>
        private Pivot Pivot(SelectRequest srequest, Report robj)
        {
            // PivotTypeId 1 reads the pivot column, 2 reads the tree columns, and 3 reads both
            // into the same object; any other value returns an empty Pivot.
            Pivot pobj = new Pivot();
            if (robj.PivotTypeId == 1)
            {
                GetPivotColumns(robj, ref pobj);
            }

            else if (robj.PivotTypeId == 2)
                GetPivotTreeColumns(robj, ref pobj);

            else if (robj.PivotTypeId == 3)//Pivot and Pivot Tree
            {
                GetPivotColumns(robj, ref pobj);
                GetPivotTreeColumns(robj, ref pobj);
            }
            return pobj;
        }

        /// <summary>
        /// GetPivot Columns
        /// </summary>
        /// <param name="robj"></param>
        /// <param name="pobj"></param>
        private void GetPivotColumns(Report robj, ref Pivot pobj)
        {
            // At least one column flagged IsPivotColumn must exist, otherwise Columns[0] throws;
            // only the first flagged column is used.
            var Columns = robj.ReportColumns.FindAll(x => x.IsPivotColumn == true);
            var AggregationType = AgregateType.None;
            var AggregationDataType = 0;
            string AggregationColName = "";
            var aggregationList = robj.ReportColumns.FindAll(x => x.IsPivotAggrColumn == true);
            // Only the first aggregation column is used. Without one, the aggregation name stays
            // empty, the type stays None, and AggregationTypeId is left untouched.
            if (aggregationList.Count != 0)
            {
                AggregationColName = aggregationList[0].AliasName;
                var aggregationByColumn = aggregationList[0].AggrFuncId;
                AggregationDataType = aggregationList[0].DataType;
                AggregationType = Aggregation(aggregationByColumn);
            }
            pobj.ColumnName = Columns[0].ReportColumnName;
            pobj.DlColumnName = Columns[0].AliasName;
            pobj.DateTypeId = Columns[0].PivotDateType;
            pobj.AggregationColumnName = AggregationColName;
            pobj.AggregationType = AggregationType;
            if (aggregationList.Count != 0)
                pobj.AggregationTypeId = aggregationList[0].AggrFuncId;
        }

        /// <summary>
        /// GetPivotTreeColumns
        /// </summary>
        /// <param name="robj"></param>
        /// <param name="pobj"></param>
        private void GetPivotTreeColumns(Report robj, ref Pivot pobj)
        {
            var RowsColumns = robj.ReportColumns.FindAll(x => x.IsPivotRow == true);
            var ChildColumns = robj.ReportColumns.FindAll(x => x.IsPivotChildColumn == true);
            var ParentColumns = robj.ReportColumns.FindAll(x => x.IsPivotParentColumn == true);
            // Requires at least one parent and one child column, otherwise indexing [0] throws;
            // PivotValue is taken from the first child column.
            pobj.ParentColumnName = ParentColumns[0].ReportColumnName;
            pobj.ChildColumnName = ChildColumns[0].ReportColumnName;
            pobj.PivotValue = ChildColumns[0].PivotValue;
        }

        /// <summary>
        /// GetIntervalColumns
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="pObj"></param>
        /// <param name="TimeIntervals"></param>
        /// <returns></returns>
        private string getIntervalColumnString(SelectRequest srequest, Pivot pObj, string TimeIntervals)
        {
            // TimeIntervals is a comma-separated list of bucket bounds. "1,30,60,90" gives the
            // labels "1-30", "31-60" and "61-90", plus ">90" for the last bound. Each later bucket
            // starts one past the previous upper bound. An empty string produces no buckets and
            // returns "".
            string IntervalColumnString = "";
            ArrayList IntervalArray = new ArrayList();
            if (!string.IsNullOrEmpty(TimeIntervals))
            {
                string[] ReportColumns = TimeIntervals.Split(',');

                for (int i = 0; i < ReportColumns.Length; i++)
                {
                    int column = 0;
                    if (i != ReportColumns.Length - 1)
                    {
                        if (i == 0)
                        {
                            column = Convert.ToInt32(ReportColumns[i]);
                        }
                        else
                        {
                            column = Convert.ToInt32(ReportColumns[i]) + 1;
                        }

                        var operatorValue = ReportColumns[i + 1];

                        IntervalArray.Add(column + "-" + operatorValue);
                    }
                    else
                    {
                        IntervalArray.Add(">" + ReportColumns[i]);
                    }
                }
            }

            // The bucket filters compare an age expression computed from the pivot column's alias,
            // with the unit chosen by DateTypeId.
            var dateCondition = GetDatePart(pObj.DateTypeId, pObj.DlColumnName);
            for (int i = 0; i < IntervalArray.Count; i++)
            {
                string RangevaluesString = IntervalArray[i].ToString();
                string[] ReportColumns = RangevaluesString.Split('-');
                string operatorValue = "";
                // A start of "1" is widened to 0 so the first bucket includes age 0; ">90" loses
                // its '>' and, having no '-', becomes an open "age >= 90" filter.
                var startRange = ReportColumns[0].Replace(">", "") == "1" ? "0" : ReportColumns[0].Replace(">", "");
                if (ReportColumns.Length > 1)
                {
                    operatorValue = ReportColumns[1];
                }

                if (operatorValue != "")
                {
                    // With Sum on Amount, "1-30" yields Sum(Amount) FILTER(WHERE age >= 0 and age
                    // <= 30) AS "1-30", with the enum name written as the function. Every bucket
                    // ends with a comma.
                    IntervalColumnString = IntervalColumnString + pObj.AggregationType + "(" + pObj.AggregationColumnName + ") FILTER(WHERE " + dateCondition + " >= " + startRange + " and " + dateCondition + " <= " + operatorValue + ") AS \"" + IntervalArray[i]?.ToString() + "\"" + ",";
                }

                else
                {
                    IntervalColumnString = IntervalColumnString + pObj.AggregationType + "(" + pObj.AggregationColumnName + ") FILTER(WHERE " + dateCondition + " >= " + startRange + ") AS \"" + IntervalArray[i]?.ToString() + "\"" + ",";
                }
            }
            return IntervalColumnString;
        }

        /// <summary>
        /// Returns the distinct values of one column from a data list's query as a JSON string. The
        /// Result is null when the data list is not found.
        /// </summary>
        public async Task<SelectResponse> GetDistinctColumnDataAsync(SelectRequest srequest, long DataListId, string ColumnName, int AggregationTypeId, string fromdate, string todate)
        {
            List<Parameter> Parameters = new List<Parameter>();
            var DataListInfo = new SelectResponse<DataList>();

            DataListInfo = await _datalistManager.GetDataListAsync(srequest, DataListId);
            var helper = DateTimeHelper.GetFromDateAndTodateByIdentity(srequest.Identity);
            var FromDate = helper.FromDate;
            var ToDate = helper.ToDate;
            // Both strings must parse for the caller's dates to replace the identity range; the
            // end date is again extended to the last millisecond of its day.
            if (DateTime.TryParse(fromdate, out var fd) && DateTime.TryParse(todate, out var td))
            {
                FromDate = new DateTime(fd.Year, fd.Month, fd.Day);
                ToDate = new DateTime(td.Year, td.Month, td.Day, 23, 59, 59, 999);
            }
            if (DataListInfo.Result != null)
            {
                var QueryString = DataListInfo.Result.QueryString;

                if (DataListInfo.Result.HasIdentityFilter) _datalistManager.GetIdentityParameters(srequest, ref QueryString, ref Parameters);

                var _Parameters = DataListInfo.Result.Parameters;
                if (!string.IsNullOrEmpty(DataListInfo.Result.Parameters)) _Parameters = DataListInfo.Result.Parameters.Trim();

                // Parameters are replaced textually rather than bound. @fromdate and @todate
                // become the DateTime's default string form in single quotes, and every other name
                // becomes null. Matching is case-insensitive, but Replace targets the name's
                // spelling from Parameters, so the query text must use that spelling.
                if (!string.IsNullOrEmpty(_Parameters))
                {
                    string[] date = _Parameters.Split("|");
                    for (int i = 0; i < date.Length; i++)
                    {
                        if (date[i].ToLower().Trim() == "@fromdate") QueryString = QueryString.Replace(date[i].Trim(), string.Format("'{0}'", FromDate)); 
                        else if (date[i].ToLower().Trim() == "@todate") QueryString = QueryString.Replace(date[i].Trim(), string.Format("'{0}'", ToDate));
                        else QueryString = QueryString.Replace(date[i].Trim(), "null");
                    }
                }

                var sql = "";
                var select = new Select().FromQuery(QueryString);
                var Col = ColumnName;
                // Aggregation id 6 selects the column's month and 5 its year, each aliased back to
                // the column name; any other id selects the column as is.
                if(AggregationTypeId == 6) //Month:6
                {
                    select.SelectMonth(ColumnName, ColumnName);
                }
                else if(AggregationTypeId == 5) //Year:5    
                {
                    select.SelectYear(ColumnName, ColumnName);
                }
                else
                {
                    select.Columns(Col);
                }
                select.Distinct();
                sql = select.ToString();

                // Results are sorted by the column; only the parameters gathered from the identity
                // filter are bound.
                var options = new SelectOptions
                {
                    __TableName = "",
                    Query = sql,
                    DefaultSort = Col,
                    Parameters = Parameters
                };

                var query = options.Query;

                // Custom filters are applied to the finished distinct query, not to the inner data
                // list query.
                if (!string.IsNullOrEmpty(DataListInfo.Result.CustomFilters))
                {
                    _datalistManager.ReplaceCustomFilters(DataListInfo.Result.DataListTypeId, DataListInfo.Result.CustomFilters, ref query);

                    options.Query = query;
                }

                var data = await GetJsonAsync(srequest, "", options);
                string result = data.Result.Data;
                return new SelectResponse { Result = result };
            }
            return new SelectResponse { Result = null };
        }

        /// <summary>
        /// Aggregation
        /// </summary>
        /// <param name="aggregate"></param>
        /// <returns></returns>
        private AgregateType Aggregation(long aggregate)
        {
            // Maps stored ids to aggregate types: 1 Sum, 2 Max, 3 Min, 4 Avg, 5 AvgIfNull, 6
            // Count. 0 and any unknown id give None.
            AgregateType pqAggregateType = AgregateType.None;
            switch (aggregate)
            {
                case 0:
                    pqAggregateType = AgregateType.None;
                    break;
                case 1:
                    pqAggregateType = AgregateType.Sum;
                    break;
                case 2:
                    pqAggregateType = AgregateType.Max;
                    break;
                case 3:
                    pqAggregateType = AgregateType.Min;
                    break;
                case 4:
                    pqAggregateType = AgregateType.Avg;
                    break;
                case 6:
                    pqAggregateType = AgregateType.Count;
                    break;
                case 5:
                    pqAggregateType = AgregateType.AvgIfNull;
                    break;
            }
            return pqAggregateType;
        }

        /// <summary>
        /// Builds a PostgreSQL expression for the age of a column relative to now(). Type 8 gives
        /// the day part of the interval, type 6 gives calendar months, and anything else gives
        /// calendar years.
        /// </summary>
        public string GetDatePart(int PivotColumnDateType, string ReportColumnName)
        {
            string SGDateFormule = "";

            if (PivotColumnDateType == 8)
            {
                SGDateFormule = "DATE_PART('day', now() - " + ReportColumnName + ")";
            }
            else if (PivotColumnDateType == 6)
            {
                // Months are counted by calendar year and month only: month 3 of year Y against
                // month 11 of year Y-1 gives 1*12 + (3-11) = 4.
                SGDateFormule = "(DATE_PART('year', now()::date) - DATE_PART('year', " + ReportColumnName + "::date)) * 12 + (DATE_PART('month', now()) - DATE_PART('month', " + ReportColumnName + "))";
            }
            else
            {
                SGDateFormule = "DATE_PART('year', now()) - DATE_PART('year', " + ReportColumnName + ")";
            }
            return SGDateFormule;
        }

        /// <summary>
        /// Used to turn a lower-case identity field name into a property name, for example "userid"
        /// into "Userid"; only the first character changes.
        /// </summary>
        public static string ToUpperFirstLetter(string source)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;
            // convert to char array of the string
            char[] letters = source.ToCharArray();
            // upper case the first char
            letters[0] = char.ToUpper(letters[0]);
            // return the array made of the new char array
            return new string(letters);
        }

        /// <summary>
        /// Copies a stored report into a request Report field by field. DisplayName is also taken
        /// from ReportName, and IsSaveReport is always set to true.
        /// </summary>
        public Report GetReport(Infos.Report report)
        {
            var obj = new Report()
            {
                ReportName = report.ReportName,
                DisplayName = report.ReportName,
                ConnectedApps = report.ConnectedApps,
                ReportIndex = report.ReportIndex,
                ReportTypeId = report.ReportTypeId,
                LinkReportId = report.LinkReportId,
                DataListId = report.DataListId,
                ReportGroupId = report.ReportGroupId,
                ChartTypeId = report.ChartTypeId,
                StageId = report.StageId,
                StaticFilter = report.StaticFilter,
                TopRecords = report.TopRecords,
                SortColumns = report.SortColumns,
                UniqueId = report.UniqueId,
                ViewerTypeId = report.ViewerTypeId,
                ViewerId = report.ViewerId,
                InstalledAppId = report.InstalledAppId,
                IsNotification = report.IsNotification,
                PivotValue = report.PivotValue,
                IsPivotTree = report.IsPivotTree,
                SearchColumns = report.SearchColumns,
                IsInternalReport = report.IsInternalReport,
                IsLegend = report.IsLegend,
                LegendTypeId = report.LegendTypeId,
                IsEnableCount = report.IsEnableCount,
                IsWhere = report.IsWhere,
                IsSaveReport = true,
                IsEnableGlobalDatepicker = report.IsEnableGlobalDatepicker,
                PaletteId = report.PaletteId,
                ColorAppliedTypeId = report.ColorAppliedTypeId,
                TimeInterval = report.TimeInterval,
                PivotTypeId = report.PivotTypeId,
                DataSourceId = report.DataSourceId,
                IsTreeExpand = report.IsTreeExpand,
                IsInternalGroup = report.IsInternalGroup,
                ReportGroupIndex = report.ReportGroupIndex,
                ViewAll = report.ViewAll,
                ConnectedReports = report.ConnectedReports,
                LegendTitleTypeId = report.LegendTitleTypeId,
                EnablePivotTableConfig = report.EnablePivotTableConfig,
                IsLinkReport = report.IsLinkReport,
                Js = report.Js,
                PinDynamicFilters = report.PinDynamicFilters,
                OnClick = report.Onclick,
                ReportId = report.ReportId,
                IsDataLabel = report.IsDataLabel,
                IsTooltipHeader = report.IsTooltipHeader,
                ShowDataListColsOnDynFil = report.ShowDataListColsOnDynFil,
                ReportQuery = report.ReportQuery,
                TickLabelLength = report.TickLabelLength
            };
            return obj;
        }

        /// <summary>
        /// To get identityfilter values.
        /// </summary>
        /// <param name="RuleValeName"></param>
        /// <returns></returns>
        private object GetIdentityFilterValue(SelectRequest srequest, string RuleValeName)
        {
            // RuleValeName must contain at least one "_", otherwise column[1] throws;
            // "identity_userid" looks up "userid".
            object RuleValue = "";
            var column = RuleValeName.Split("_");
            List<IdentitySetting> identitySettings = null;
            if (srequest.Identity.Settings != null)
            {
                // Settings match by substring, so the first setting whose name contains the field
                // wins.
                identitySettings = srequest.Identity.Settings.FindAll(si => si.SettingName.Contains(column[1]));
            }
            if (identitySettings != null && identitySettings.Count != 0)
            {
                RuleValue = identitySettings[0].SettingValue;
            }
            else
            {
                // Without a matching setting, the value comes from the identity property of the
                // capitalised name via reflection. If no such property exists, GetProperty returns
                // null and the GetValue call throws.
                RuleValue = srequest.Identity.GetType().GetProperty(ToUpperFirstLetter(column[1])).GetValue(srequest.Identity, null);
            }
            return RuleValue;
        }
        
        /// <summary>
        /// To get dynamic preview report.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        [ActionMethod(ApiName = "get report preview data", AppName = "platform", Description = "get report preview data", UniqueName = "ellano_analytics_reports_reportpreviewdata", MethodName = "reportpreviewdata", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<object> GetPreviewDataAsync(ActionRequest request, Analytics.Requests.Report obj)
        {
            // The preview is always requested in JSON form.
            return await GetPreviewAsync(request, obj, true);
        }

        private async Task<object> GetPreviewAsync(ActionRequest request, Analytics.Requests.Report obj, bool Asjson)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            // A linked sub-report discards the columns it was given and takes its data list from
            // the stored report.
            if(obj.ReportId != 0 && obj.LinkSubReport == true)
            {
                obj.ReportColumns = new List<ReportColumn>();
                var info = await GetReportAsync(srequest, obj.ReportId);
                obj.DataListId = info.Result.DataListId;
            }

            // Paging of 0 and 10 is set on the request before the data list is loaded, so every
            // back end below receives it.
            srequest.SetPaging(0, 10);

            var DataListInfo = await _datalistManager.GetDataListAsync(srequest, obj.DataListId);

            if (DataListInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "DataList Not Found");
            }
            else
            {
                
                obj.ReplaceQueryString = DataListInfo.Result.ReplaceQueryString;

                // Data list type 5 is previewed through the external API path, using only the data
                // list id and the columns; the paging values passed are 0.
                if (DataListInfo.Result.DataListTypeId == 5)
                {
                    return await GetPreviewFromExapiAsync(srequest, DataListInfo.Result.DataListId, obj.ReportColumns, 0, 0);
                }
                else
                {
                    // Data source 2 is handled by the NsDb preview and all other sources by the
                    // relational one; both receive the loaded data list.
                    if (DataListInfo.Result.DataSourceId == 2)
                    {
                        return await GetPreviewFromNsDbAsync(srequest, obj, Asjson, DataListInfo.Result);
                    }
                    else
                    {
                        return await GetPreviewFromRDBAsync(srequest, obj, Asjson, DataListInfo.Result);
                    }
                }
            }
        }
    }
}
