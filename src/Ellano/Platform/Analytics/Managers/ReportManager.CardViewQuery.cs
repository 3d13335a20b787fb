/*
 * Rewrites a report's SQL for the card-style viewers and, depending on the viewer type id, either
 * runs the rewritten SQL or returns query text or a JSON bundle. Dynamic filters are loaded first,
 * and their status and count steer most later branches. For viewer type 107, auto-property rows
 * read from Postgres are passed to updateSql. When filters exist, value-list and filter-metadata
 * tokens are replaced, default parameters are collected and predicates are appended. Otherwise the
 * where markers are stripped. The group-by token then becomes an ORDER BY, and the final branch on
 * ViewerTypeId decides what is returned; unmatched types get an "Improper request" message.
 */
using System.Threading.Tasks;
using Ellano.Platform.Data;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Requests;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Helpers;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Forms.Managers;
using System;
using Ellano.Helpers;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data.Enums;
using System.Data;
using System.IO;
using System.Text.Json;
using Ellano.Platform.Objects;
using Ellano.Platform.Apps.Managers;
using Microsoft.Extensions.Configuration;
using System.Data.Common;
using Ellano.Platform.Analytics.Infos;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.DataSources.Attributes;
using Report = Ellano.Platform.Analytics.Infos.Report;
using DynamicFilter = Ellano.Platform.Analytics.Requests.DynamicFilter;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Managers;

internal partial class ReportManager : BaseManager, IReportManager
{
    /// <summary>
    /// Receives the caller's request, the viewer description, the report info and the report SQL,
    /// and returns a response that wraps one string. That string is the executed output for types
    /// 107 and 108, the template query text for 110, a serialized tuple for 109, or a provider or
    /// fallback message.
    /// </summary>
    public async Task<SelectResponse<string>> UpdateQueryToCardViewAsync(SelectRequest srequest, ReportViewer obj, Report info, string sql)
    {
        // kvpair and DataListOptions are filled only in the 109 branch, where each card view
        // column becomes one options entry.
        Dictionary<string, string> kvpair = new Dictionary<string, string>();
        List<Dictionary<string, string>> DataListOptions = new List<Dictionary<string, string>>();
        var DatasourceName = string.Empty;
        // parameters and sList are handed unchanged to the 109 data request as its parameters and
        // sorting.
        var parameters = new Dictionary<string, object>();
        var optionsParams = new List<Parameter>();
        // defaultParam collects the filters' default values and is attached to the query object
        // only in the 110 branch.
        var defaultParam = new List<Parameter>();

        // Assigned only in the 110 branch, from GetTemplateViewSelectObjAsync.
        Select mainSelectQuery = null;

        SortList sList = new SortList();

        // The filterable names of these columns seed colsList in the metadata merge further down.
        List<DataListColumn> cols = new List<DataListColumn>();

        // Loaded once here and tested repeatedly below. Success with a non-null Result enables the
        // filter work, and a Result count of zero decides whether mainSql is rewritten alongside
        // sql.
        var getDynamic = await GetDynamicFilters(srequest, obj.ReportId);

        // Filled in the 109 branch; the merge loop looks up aliases in it.
        List<DataListColumn> cardviewerCols = new List<DataListColumn>();

        SelectResponse<List<DataListColumn>> getcardviewcols;
        SelectResponse<List<DataListColumn>> rowgrpcols;
        SelectResponse<string> response;
        // Passed to updateSql by value and not reassigned in this method, so the datepicker
        // branches below that test it take the quoted '@name' form.
        bool isFromDateToDateReplaced = false;

        // Viewer type 107 runs a pre-step: when any card view column is flagged IsDownload,
        // matching auto-property rows are read and handed to updateSql to rewrite sql before any
        // filter handling.
        if (obj.ViewerTypeId == 107)
        {
            // CardView builds a request that carries the permission flags; its Parameters supply
            // the request parameter names used below.
            var req = CardView(srequest, obj.ReportId, Permissions.CanAdd, Permissions.CanEdit, Permissions.CanDelete);
            getcardviewcols = await GetCardviewDataListColumnsAsync(req);
            if (getcardviewcols.Status == ResponseStatus.Success && getcardviewcols.Result != null)
            {
                var crdview = getcardviewcols.Result;
                // The IsDownload columns supply the property names to search for. If row-group
                // columns are returned, their distinct list replaces these names.
                var leftCards = crdview.Where(x => x.IsDownload)?.ToList();
                if (leftCards.Any())
                {
                    rowgrpcols = await GetRowGroupDataListColumnsAsync(req);
                    if (rowgrpcols.Status == ResponseStatus.Success && rowgrpcols.Result != null)
                    {
                        if (rowgrpcols.Result.Any())
                        {
                            leftCards = rowgrpcols.Result.Distinct().ToList();
                        }
                        // Selects the alterproperties rows whose options match any of the listed
                        // property names through the ?| operator and whose dependanton equals the
                        // report id. For example, cards with properties a and b produce
                        // var_array(['a','b']).
                        var sbdt = string.Format("SELECT \"id\",\"dependanton\",\"options\" from \"public\".\"alterproperties\" WHERE \"options\" ?| var_array([{0}]) AND \"dependanton\"=@dependanton",
                            string.Join(",", leftCards.Select(x => $"'{x.DataObjectPropertyName}'")));

                        // Every request parameter except @fromdate and @todate is kept. The query
                        // is deferred, so it is evaluated both by Any and by the loop below.
                        var arrReqParams = from d in req.Parameters
                                           where !(d.Key == "@fromdate" || d.Key == "@todate")
                                           select d.Key;

                        var autoPropParams = new Dictionary<string, object>
                        {
                            ["@dependanton"] = obj.ReportId
                        };

                        // Each kept parameter name is bound as a value under a generated name. For
                        // example, keys @region, @fromdate and @status give @reqparam0='@region'
                        // and @reqparam1='@status'.
                        if (arrReqParams.Any())
                        {
                            var reqParamNames = new List<string>();
                            foreach (var reqParamKey in arrReqParams)
                            {
                                var reqParamName = $"@reqparam{reqParamNames.Count}";
                                autoPropParams[reqParamName] = reqParamKey;
                                reqParamNames.Add(reqParamName);
                            }

                            // Adds a second condition on the same options column using the
                            // generated parameter names; the doubled ?? form is sent as written.
                            sbdt = sbdt + $" AND \"options\" ??| var_array([{string.Join(",", reqParamNames)}])";
                        }
                        // This lookup always goes through the Postgres provider, whatever
                        // info.DbProvider names.
                        var autoPropResponse = await PostgreSqlDbProvider.SelectAsync(new SelectRequest(sbdt)
                        {
                            Parameters = autoPropParams,
                        });

                        var optionsAutoComplete = new List<Ellano.Core.Helpers.AutoComplete.Option>();

                        // Each returned row becomes an Option built from its dependanton and
                        // options text, with the flag set to true.
                        foreach (DataRow item in autoPropResponse.Result.Rows)
                        {
                            optionsAutoComplete.Add(new Option(item["dependanton"].ToMyString(), item["options"].ToMyString(), true));
                        }

                        // The options list is serialized to a JArray for updateSql. If the select
                        // did not succeed, the provider message is returned at once and no filter
                        // work happens.
                        var AutoOption = new JArray();
                        AutoOption = JArray.FromObject(optionsAutoComplete);
                        if (autoPropResponse.Status == ResponseStatus.Success)
                        {
                            sql = updateSql(sql, AutoOption, isFromDateToDateReplaced);
                        }
                        else
                        {
                            return new SelectResponse<string>(autoPropResponse.Message);
                        }
                    }
                }
            }
        }

        // mainSql is the viewer's own MainSql when one is set, and otherwise the possibly
        // rewritten sql. Later branches rewrite it in parallel with sql only when there are no
        // dynamic filters.
        var mainSql = string.IsNullOrEmpty(obj.MainSql) ? sql : obj.MainSql;

        if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
        {
            var dynamic = getDynamic.Result;
            // DistinctBy keeps only the first filter for each filterable column, so two filters on
            // status leave one. The metadata loop further down reads getDynamic.Result, which
            // still holds every filter.
            dynamic = dynamic.DistinctBy(x => x.IsFilterableColumn).ToList();
            if (dynamic.Any())
            {
                var distFilterColumns = dynamic.GroupBy(x => x.IsFilterableColumn).Select(y => y.ToList()).SelectMany(x => x.Select(s => s.IsFilterableColumn).ToList()).ToList();
                // For value-list filters that are neither datepicker nor autocomplete, the
                // column's values are read from the filter's table in ascending order. The values
                // are then inlined into the SQL text as JSON.
                var valuelist = dynamic.Where(x => x.AllowValueList == true);
                foreach (var val in valuelist)
                {
                    if (val.ControlType.ToLower() != "datepicker" && val.ControlType.ToLower() != "autocomplete")
                    {
                        if (!string.IsNullOrEmpty(val.IsFilterableColumn))
                        {
                            var sbtr = string.Format("SELECT " + val.IsFilterableColumn + " from {0} Order By " + val.IsFilterableColumn + " asc", val.TableName);
                            var valueListResponse = await PostgreSqlDbProvider.SelectAsync(new SelectRequest(sbtr));
                            if (valueListResponse.Status == ResponseStatus.Success)
                            {
                                JArray valueListArray = new JArray();
                                var dt = valueListResponse.Result;
                                foreach (DataRow row in dt.Rows)
                                {
                                    Dictionary<string, string> rowData = new Dictionary<string, string>();
                                    // displayText and value carry the same text, so a row with
                                    // city Paris becomes {"displayText":"Paris","value":"Paris"}.
                                    rowData.Add("displayText", row[val.IsFilterableColumn].ToMyString());
                                    rowData.Add("value", row[val.IsFilterableColumn].ToMyString());
                                    valueListArray.Add(JToken.FromObject(rowData));
                                }
                                // The token is the boundary, the ValueList action name, an
                                // underscore, the column name and the boundary again. For column
                                // city, only that city-specific token is replaced.
                                sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.ValueList + "_" + val.IsFilterableColumn + CacheKeysBoundary, valueListArray.ToMyString());
                            }
                            else
                            {
                                // A failed value-list read stops the whole method with the
                                // provider message.
                                return new SelectResponse<string>(valueListResponse.Message);
                            }
                        }
                    }
                }

                // Filters with a non-empty default become Parameters under their own parameter
                // name; a null or empty default adds nothing.
                var defvalues = dynamic.Where(x => x.DefaultValue != null);
                foreach (var def in defvalues)
                {
                    if (!string.IsNullOrEmpty(def.DefaultValue))
                        defaultParam.Add(new Parameter(def.ParameterName, def.DefaultValue));
                }

                // Removes every filter whose ControlTypeId equals that of any autocomplete filter.
                // Autocompletes therefore get no predicate in the loop that follows.
                var autocompletes = dynamic.Where(x => x.ControlType.ToLower() == "autocomplete").ToList();

                for (int i = 0; i < autocompletes.Count; i++)
                {
                    var autocomp = autocompletes[i];
                    dynamic = dynamic.Where(x => x.ControlTypeId != autocomp.ControlTypeId).ToList();
                }

                // Builds predicates from the remaining filters, either by replacing #where# or by
                // appending text to the end of sql.
                foreach (var dyn in dynamic)
                {
                    if (string.Equals(dyn.ControlType.ToMyString(), "datepicker", StringComparison.OrdinalIgnoreCase)
                        && string.Equals(dyn.SearchFilterTypeName, "between", StringComparison.OrdinalIgnoreCase))
                    {
                        // For parameter d on column created, this gives " and (case when
                        // created_fromdate is not null then created >= @d_fromdate end) and (case
                        // when created_todate is not null then created <= @d_todate end)".
                        var strFrParamName = $"@{dyn.ParameterName}_fromdate";
                        var strFrFilCol = $"{dyn.IsFilterableColumn}_fromdate";
                        var strToParamName = $"@{dyn.ParameterName}_todate";
                        var strToFilCol = $"{dyn.IsFilterableColumn}_todate";
                        string filterQuery = $" and (case when {strFrFilCol} is not null then {dyn.IsFilterableColumn} >= {strFrParamName} end)"
                            + $" and (case when {strToFilCol} is not null then {dyn.IsFilterableColumn} <= {strToParamName} end)";
                        // Replace removes every #where# at once, so only the first between
                        // datepicker finds a marker to fill.
                        sql = sql.Replace("#where#", filterQuery);
                    }
                    else
                    {
                        // An explicit false in IsIncludeParameter skips the filter, and a null
                        // counts as included. Only filters with IsRequired true get a predicate
                        // after this.
                        if (dyn.IsIncludeParameter.HasValue && !dyn.IsIncludeParameter.Value)
                            continue;

                        if (dyn.IsRequired.HasValue && dyn.IsRequired.Value)
                        {
                            if (string.Equals(dyn.ControlType.ToMyString(), "datepicker", StringComparison.OrdinalIgnoreCase))
                            {
                                if (string.Equals(dyn.SearchFilterTypeName, "between", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!isFromDateToDateReplaced)
                                    {
                                        // Uses the parameter name as a quoted literal. For
                                        // parameter d on column created, this appends "and
                                        // created<='@d'  and created >='@d' ".
                                        sql = sql + $"and {dyn.IsFilterableColumn}<='@{dyn.ParameterName}'  and {dyn.IsFilterableColumn} >='@{dyn.ParameterName}' ";
                                    }
                                    else
                                    {
                                        sql = sql + $"and CAST({dyn.IsFilterableColumn} AS DATE)<='{dyn.ParameterName}' and CAST({dyn.IsFilterableColumn} AS DATE)>='{dyn.ParameterName}' ";
                                    }
                                }
                                else if (string.Equals(dyn.SearchFilterTypeName, "lessthan", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!isFromDateToDateReplaced)
                                    {
                                        sql = sql + $"and {dyn.IsFilterableColumn}<='@{dyn.ParameterName}' ";
                                    }
                                    else
                                    {
                                        // The alternate form casts the column to DATE and compares
                                        // it with the bare parameter name in quotes.
                                        sql = sql + $"and CAST({dyn.IsFilterableColumn} AS DATE)<='{dyn.ParameterName}' ";
                                    }
                                }
                                else if (string.Equals(dyn.SearchFilterTypeName, "greaterthan", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!isFromDateToDateReplaced)
                                    {
                                        sql = sql + $"and {dyn.IsFilterableColumn}>='@{dyn.ParameterName}' ";
                                    }
                                    else
                                    {
                                        sql = sql + $"and CAST({dyn.IsFilterableColumn} AS DATE)>='{dyn.ParameterName}' ";
                                    }
                                }
                            }
                            else
                            {
                                // For mssql the column's data type is looked up first, and each
                                // comma-separated piece is cast to it. For an int column this
                                // gives "in (select cast(value as int) from
                                // STRING_SPLIT('@d',','))".
                                if (string.Equals(info.DbProvider, "mssql", StringComparison.OrdinalIgnoreCase))
                                {
                                    var filterCol = dyn.IsFilterableColumn;
                                    var colDataType = await this.GetReportColumnDataTypeAsync(srequest, info, filterCol);
                                    sql = sql + $" and {dyn.IsFilterableColumn}  in (select cast(value as {colDataType}) from STRING_SPLIT('@{dyn.ParameterName}',','))";
                                }
                                // For Postgres, a dropdown on a non-string field is compared as
                                // varchar, so its values can match the text array built below.
                                // String fields keep the bare column name.
                                if (string.Equals(info.DbProvider, "PostgreSql", StringComparison.OrdinalIgnoreCase))
                                {
                                    string dynamicIsFilterableColumn = dyn.IsFilterableColumn;

                                    if (!string.IsNullOrEmpty(dyn.ControlType) && string.Equals(dyn.ControlType.ToString(), Ellano.Platform.Object.Constants.ControlType.DropDown, StringComparison.OrdinalIgnoreCase))
                                    {
                                        if(dyn.FieldType==DatabaseType.String)
                                        {
                                            dynamicIsFilterableColumn = $"{dynamicIsFilterableColumn}";

                                        }
                                        else
                                        {
                                            dynamicIsFilterableColumn = $"{dynamicIsFilterableColumn}::varchar";
                                        }
                                    }

                                    // Values come from every entry in srequest.Parameters, not
                                    // only this filter's entry, and single quotes in them are
                                    // doubled. One entry a,b gives "=
                                    // any(string_to_array('a,b',','))", while two entries a and b
                                    // give "= any(array['a','b'])".
                                    if (srequest.Parameters != null && srequest.Parameters.Count > 0)
                                    {
                                        if (!string.IsNullOrEmpty(dyn.ControlType)&& string.Equals(dyn.ControlType.ToString(), Ellano.Platform.Object.Constants.ControlType.DropDown, StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (srequest.Parameters.Count == 1)
                                            {
                                                var param = string.Empty;
                                                foreach (var key in srequest.Parameters.Keys)
                                                {
                                                    var value = srequest.Parameters[key] as string;
                                                    // The dropdown branch uses a null-conditional call,
                                                    // so a null or non-string value is emitted as ''.
                                                    param += $"'{value?.Replace("'", "''")}'";
                                                }
                                                sql = sql + $" and {dynamicIsFilterableColumn}  = any(string_to_array({param},','))";
                                            }
                                            else
                                            {
                                                var param = string.Empty;
                                                foreach (var keys in srequest.Parameters.Keys)
                                                {
                                                    var value = srequest.Parameters[keys] as string;
                                                    param += $"'{value?.Replace("'", "''")}',";
                                                }
                                                sql = sql + $" and {dynamicIsFilterableColumn}  = any(array[{param.TrimEnd(',')}])";

                                            }
                                        }
                                        else
                                        {
                                            if (srequest.Parameters.Count == 1)
                                            {
                                                var param = string.Empty;
                                                foreach (var key in srequest.Parameters.Keys)
                                                {
                                                    var value = srequest.Parameters[key] as string;
                                                    // The non-dropdown branch trims each value before
                                                    // doubling its quotes.
                                                    param += $"'{value.Trim().ToStr().Replace("'", "''")}'";
                                                }
                                                sql = sql + $" and {dynamicIsFilterableColumn}  = any(string_to_array({param},','))";
                                            }
                                            else
                                            {
                                                var param = string.Empty;
                                                foreach (var keys in srequest.Parameters.Keys)
                                                {
                                                    var value = srequest.Parameters[keys] as string;
                                                    param += $"'{value.Trim().ToStr().Replace("'", "''")}',";
                                                }
                                                sql = sql + $" and {dynamicIsFilterableColumn}  = any(array[{param.TrimEnd(',')}])";

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Merges column metadata into the filter list. getDynamicFilters refers to the
                // same list as getDynamic.Result, so the edits change those filter objects in
                // place.
                JArray dynamicArray = new JArray();
                var getDynamicFilters = getDynamic.Result;
                var colsList = cols.Select(x => x.IsFilterableColumn).ToList();
                // Each filter takes Index and DisplayName from the first filter on the same
                // column. Duplicates therefore share the first one's values, and that column name
                // is removed from colsList.
                foreach (var dyfil in getDynamicFilters)
                {
                    var d = getDynamicFilters.FindIndex(x => x.IsFilterableColumn == dyfil.IsFilterableColumn);
                    if (d > -1)
                    {
                        dyfil.Index = getDynamicFilters[d].Index;
                        dyfil.DisplayName = getDynamicFilters[d].DisplayName;
                        colsList.Remove(getDynamicFilters[d].IsFilterableColumn);
                    }
                }
                // Each leftover column name updates a filter with the same column or alias, taking
                // its ColumnIndex and DisplayName. If no filter matches, a new filter keyed by the
                // alias is appended.
                for (var i = 0; i < colsList.Count; i++)
                {
                    var n = cols.FindIndex(x => x.IsFilterableColumn == colsList[i]);
                    if (n > -1)
                    {
                        var v = cols[n];
                        var gper = getDynamicFilters.FindIndex(x => x.IsFilterableColumn == v.IsFilterableColumn);
                        if (gper > -1)
                        {
                            getDynamicFilters[gper].Index = v.ColumnIndex;
                            getDynamicFilters[gper].DisplayName = v.DisplayName;
                        }
                        else if (getDynamicFilters.Any(x => x.IsFilterableColumn == v.AliasName))
                        {
                            var ida = getDynamicFilters.FindIndex(x => x.IsFilterableColumn == v.AliasName);
                            if (ida > -1)
                            {
                                getDynamicFilters[ida].Index = v.ColumnIndex;
                                getDynamicFilters[ida].DisplayName = v.DisplayName;
                            }
                        }
                        else
                        {
                            getDynamicFilters.Add(new DynamicFilter
                            {
                                DisplayName = v.DisplayName,
                                Index = v.ColumnIndex,
                                IsFilterableColumn = v.AliasName,
                            });
                        }
                    }
                    else
                    {
                        // If the name is not among the columns, only the display name is copied
                        // from a matching card view column found by alias.
                        var u = cardviewerCols.FindIndex(x => x.AliasName == colsList[i]);
                        if (u > -1)
                        {
                            var v = cardviewerCols[u];
                            var gper = getDynamicFilters.FindIndex(x => x.IsFilterableColumn == v.IsFilterableColumn);
                            if (gper > -1)
                            {
                                getDynamicFilters[gper].DisplayName = v.DisplayName;
                            }
                        }
                        else
                        {

                            // Otherwise, when a data list is set and CobjectTypeId is not 85, the
                            // data source record is read by unique name. For DataListId 12 that
                            // name ends in get12.
                            if(obj.DataListId != 0 && obj.CobjectTypeId != 85)
                            {
                                var getProperties = await PostgreSqlDbProvider.SelectAsync<UniqueJsonDataSource>(r => r.Where("[@]UniqueName".FieldEquals()), new Parameter("@UniqueName", $"ellano_platform_datasources_sources_get{obj.DataListId}"));

                                if (getProperties.Status == ResponseStatus.Success && getProperties.Result != null && getProperties.Result.Count > 0)
                                {
                                    if (!string.IsNullOrEmpty(getProperties.Result[0].ResponseProperty))
                                    {
                                        // When the record has a ResponseProperty, the text inside
                                        // the first braces of each display name becomes its Name.
                                        // For example, "Region {code}" becomes DisplayName "Region
                                        // " with Name code, and a name without braces is copied to
                                        // Name as it is.
                                        getDynamicFilters.ForEach(p =>
                                        {
                                            Regex pattern = new Regex("(?<=\\{)(.*?)(?=\\})");

                                            string match = pattern.Match(p.DisplayName).Value;

                                            if (match != "")
                                            {
                                                // If Name already equals the braced text, the
                                                // display name keeps its braces.
                                                if (p.Name != match)
                                                {
                                                    p.DisplayName = p.DisplayName.Replace($"{{{match}}}", "");
                                                    p.Name = match;
                                                }
                                            }
                                            else
                                            {
                                                p.Name = p.DisplayName;
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                    
                // Filters are ordered by Index, and each is serialized with the same set of keys.
                getDynamicFilters = getDynamicFilters.OrderBy(x => x.Index).ToList();
                foreach (var val in getDynamicFilters)
                {
                    if (string.Equals(val.ControlType.ToMyString(), "datepicker", StringComparison.OrdinalIgnoreCase)
                        && string.Equals(val.SearchFilterTypeName, "between", StringComparison.OrdinalIgnoreCase))
                    {
                        // A between datepicker yields two entries named with _fromdate and
                        // _todate, matching the names used in the where replacement above. For
                        // display name Date, they read "Date from" and "Date to".
                        var jObj = new JObject
                        {
                            {"filtername", $"{val.IsFilterableColumn}_fromdate"},
                            {"displayname", val.DisplayName+" from"},
                            {"includeinkeysearch", val.IncludeInKeySearch},
                            {"allowvaluelist", val.AllowValueList},
                            {"allowvalidations", val.AllowValidations},
                            {"searchfiltertypename", val.SearchFilterTypeName},
                            {"isrequired", val.IsRequired},
                            {"controltype", val.ControlType},
                            {"fieldtype", val.FieldType.ToString()},
                            {"defaultvalue",  val.DefaultValue},
                            {"isincludeparameter", val.IsIncludeParameter}
                        };
                        dynamicArray.Add(jObj);

                        jObj = new JObject
                        {
                            {"filtername", $"{val.IsFilterableColumn}_todate"},
                            {"displayname", val.DisplayName+" to"},
                            {"includeinkeysearch", val.IncludeInKeySearch},
                            {"allowvaluelist", val.AllowValueList},
                            {"allowvalidations", val.AllowValidations},
                            {"searchfiltertypename", val.SearchFilterTypeName},
                            {"isrequired", val.IsRequired},
                            {"controltype", val.ControlType},
                            {"fieldtype", val.FieldType.ToString()},
                            {"defaultvalue",  val.DefaultValue},
                            {"isincludeparameter", val.IsIncludeParameter}
                        };
                        dynamicArray.Add(jObj);
                    }
                    else
                    {
                        var jObj = new JObject
                        {
                            {"filtername", val.IsFilterableColumn},
                            {"displayname", val.DisplayName},
                            {"includeinkeysearch", val.IncludeInKeySearch},
                            {"allowvaluelist", val.AllowValueList},
                            {"allowvalidations", val.AllowValidations},
                            {"searchfiltertypename", val.SearchFilterTypeName},
                            {"isrequired", val.IsRequired},
                            {"controltype", val.ControlType},
                            {"fieldtype", val.FieldType.ToString()},
                            {"defaultvalue",  val.DefaultValue},
                            {"isincludeparameter", val.IsIncludeParameter}
                        };
                        dynamicArray.Add(jObj);
                    }
                }
                // The JSON array replaces the Filters token. When no filters exist, the else
                // branch below leaves that token in place.
                sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.Filters + CacheKeysBoundary, dynamicArray.ToMyString());
            }
            else
            {
                // The filter list is empty after DistinctBy, so the marker is simply removed.
                sql = sql.Replace("#where#", "");
            }
        }
        else
        {
            // Reached when the filter lookup failed or returned null. Only mainSql is checked for
            // the markers, #where# takes precedence, and the chosen marker is removed from both
            // texts.
            if (mainSql.Contains("#where#"))
            {
                sql = sql.Replace("#where#", "");
                mainSql = mainSql.Replace("#where#", "");
            }
            else if (mainSql.Contains("and@fromdate and@todate"))
            {
                sql = sql.Replace("and@fromdate and@todate", " ");
                mainSql = mainSql.Replace("and@fromdate and@todate", " ");
            }
        }

        // Explicit grouping wins. Fields name asc and age desc give "ORDER BY name asc,age desc".
        if (obj.GroupBy != null && obj.GroupBy.Count > 0)
        {
            var orderBtBy = obj.GroupBy.Select(x => $"{x.FieldName} {x.Direction}").ToList();
            var ordby = string.Join(",", orderBtBy);
            sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.GroupBy + CacheKeysBoundary, $"ORDER BY {ordby}");
        }
        else
        {
            // Without grouping, ordering falls back to the first column that is neither NoDisplay
            // nor IsHide. Postgres uses the alias unquoted, and other providers wrap it in square
            // brackets.
            var colnameS = obj.Columns.Where(x => x.NoDisplay == false && x.IsHide == false).Select(s => s.AliasName).ToList();
            if (string.Equals(info.DbProvider, "postgresql", StringComparison.OrdinalIgnoreCase))
            {
                if (colnameS.Any())
                {
                    var aliasName = colnameS[0];
                    sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.GroupBy + CacheKeysBoundary, $"ORDER BY {aliasName} ");
                }
                else
                {
                    // On Postgres, if no column is visible, the first column of any kind is used.
                    var aliasName = obj.Columns.Select(x => x.AliasName).FirstOrDefault();
                    sql=sql.Replace(CacheKeysBoundary + CardviewActionTypes.GroupBy + CacheKeysBoundary, $"ORDER BY {aliasName} ");
                }
            }
            else 
            { 
                if (colnameS.Any())
                {
                    var aliasName = colnameS[0];
                    sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.GroupBy + CacheKeysBoundary, $"ORDER BY [{aliasName}] ");
                }
                else
                {
                    var aliasName = obj.Columns.Where(x => x.NoDisplay == false && x.IsHide == false).Select(s => s.AliasName).FirstOrDefault();
                    sql = sql.Replace(CacheKeysBoundary + CardviewActionTypes.GroupBy + CacheKeysBoundary, $"ORDER BY [{aliasName}] ");
                }
            }
        }

        if (obj.ViewerTypeId == 107)
        {
            // Viewer type 107 runs the rewritten sql with the report's connection and cache
            // settings and returns the first tuple item.
            var response1 = await HandleSelectAsync(info, srequest.Identity, info.DbConnectionName, cacheHelper, srequest.UseCache, sql, cacheDependencyKeys: info.CacheDependencyKeys);
            return new SelectResponse<string>(response1.Item1);
        }
        else if (obj.ViewerTypeId == 110)
        {
            // Viewer type 110 does not use the rewritten sql. It returns the text of the template
            // select object and attaches the collected parameters only when filters exist.
            mainSelectQuery = (await GetTemplateViewSelectObjAsync(info)).Item1;
            if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
            {
                if (getDynamic.Result.Count > 0)
                {
                    mainSelectQuery.Parameter(defaultParam);
                    mainSelectQuery.Parameter(optionsParams);
                }
            }

            response = new SelectResponse<string>(mainSelectQuery.ToString());

            // Empty query text falls through to the final "Improper request" message.
            if (!string.IsNullOrEmpty(response.Result))
                return new SelectResponse<string>(response.Result.ToMyString());
        }
        else if (obj.ViewerTypeId == 108)
        {
            // Viewer type 108 first forces these named columns to string; GetColumn must resolve
            // each of these names.
            obj.GetColumn("X").DataTypeId = (int)DbType.String;
            obj.GetColumn("Y").DataTypeId = (int)DbType.String;
            obj.GetColumn("ID").DataTypeId = (int)DbType.String;
            obj.GetColumn("Title").DataTypeId = (int)DbType.String;
            obj.GetColumn("Desc").DataTypeId = (int)DbType.String;
            obj.GetColumn("TitleUrl").DataTypeId = (int)DbType.String;
            obj.GetColumn("TitleUrl").DataTypeId = (int)DbType.String;

            var reqClone = CardView(srequest, obj.ReportId, Permissions.CanAdd, Permissions.CanEdit, Permissions.CanDelete);
            var getcols = await GetCardviewDataListColumnsAsync(reqClone);
            if (getcols.Status == ResponseStatus.Success && getcols.Result != null)
            {
                var crdview = getcols.Result;
                var imgcols = crdview.Where(x => x.IsDownload)?.ToList();
                var Fcnt = 0;
                if (imgcols.Any())
                {
                    // The doubled braces survive interpolation as {0} and {1}. string.Format then
                    // fills {0} with the quoted download column names and {1} with the generated
                    // parameter names; dependanton binds RepoId.
                    var sbd = $"SELECT {"id,dependanton,options"} from {Tables.AlterProperties.Name} WHERE {Tables.AlterProperties.Options} ?| var_array([{{0}}]) AND {Tables.AlterProperties.DependantOn}=@dependanton";
                    var autoPropParams = new Dictionary<string, object>
                    {
                        ["@dependanton"] = obj.RepoId
                    };
                    var reqParamNames = new List<string>();
                    // Request parameter names are bound, and the second options condition added,
                    // only when filters exist.
                    if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                    {
                        if (getDynamic.Result.Count > 0)
                        {
                            foreach (var reqParamKey in reqClone.Parameters.Keys.Where(k => !(k == "@fromdate" || k == "@todate")))
                            {
                                var reqParamName = $"@reqparam{reqParamNames.Count}";
                                autoPropParams[reqParamName] = reqParamKey;
                                reqParamNames.Add(reqParamName);
                            }
                            sbd = $"{sbd} AND \"options\" ??| var_array([{{1}}])";
                        }
                    }
                    // Each download column rebuilds sql from its previous text, saved in s, and
                    // only auto-properties flagged ngsenabled count.
                    for (var i = 0; i < crdview.Count; i++)
                    {
                        var rpCol = crdview[i];
                        if (rpCol.IsDownload)
                        {
                            var s = sql;
                            sql = $"";
                            var imgcolsnames = string.Join(",", imgcols.Select(x => $"'{x.DataObjectPropertyName}'")?.ToList());
                            if ((string.IsNullOrEmpty(DatasourceName) || DatasourceName == "query"))
                            {
                                var autoSql = $"{string.Format(sbd, imgcolsnames, string.Join(",", reqParamNames))} AND \"ngsenabled\"=True";
                                var autoPropResponse = await PostgreSqlDbProvider.SelectAsync(new SelectRequest(autoSql)
                                {
                                    Parameters = autoPropParams,
                                });

                                if (autoPropResponse.Status == ResponseStatus.Success && autoPropResponse.Result != null)
                                {
                                    if (autoPropResponse.Result.Rows.Count > 0)
                                    {
                                        var columnIndex = crdview[i];

                                        // The unique-value column is taken from
                                        // info.Filters.Columns at the card's ColumnIndex, so that
                                        // index must lie within that list.
                                        var selCol = $" s.{info.Filters.Columns[columnIndex.ColumnIndex]}";
                                        if (i == 0)
                                        {
                                            // The first card numbers rows by its property and
                                            // exposes uniqValue. mainSql takes the same text only
                                            // when there are no filters.
                                            var Lquery = $"{string.Join(" ", $"SELECT row_number() OVER (ORDER BY  s.{rpCol.DataObjectPropertyName}) AS rows, {s}, {selCol} as uniqValue from ({s}) s")}" + $" WHERE {selCol}  in (select a.id from {autoSql} main where main.options ?| var_array([{{1}}]) as a)";
                                            Fcnt = i;
                                            sql = Lquery;
                                            if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                                            {
                                                if (getDynamic.Result.Count == 0)
                                                {
                                                    mainSql = Lquery;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Takes the prefix up to and including the first dot,
                                            // then adds the property name with its first letter
                                            // raised. Column t.code with property name gives
                                            // t.Name, and a column without a dot gives just Name.
                                            var columneName = info.Filters.Columns[columnIndex.ColumnIndex].Substring(0, info.Filters.Columns[columnIndex.ColumnIndex].IndexOf(".") + 1) + rpCol.DataObjectPropertyName.FirstLetterUpper();
                                            sql = sql + "select * from (" + string.Join(" ", $"SELECT row_number() OVER (ORDER BY  s.{rpCol.DataObjectPropertyName}) AS rows, {s}, {info.Filters.Columns[columnIndex.ColumnIndex]} as uniqValue from ({s}) s") + $" WHERE {info.Filters.Columns[columnIndex.ColumnIndex]}  in (select a.id from {autoSql} main where main.options ?| var_array([{{1}}])))as a ";

                                            if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                                            {
                                                if (getDynamic.Result.Count == 0)
                                                {
                                                    mainSql = $"{mainSql} left join {s}  on {columneName}={info.Filters.Columns[columnIndex.ColumnIndex]}";
                                                }
                                            }
                                            
                                        }
                                    }
                                    else
                                    {
                                        // If the card at Fcnt, which is set to 0 by the first
                                        // card, finds no rows, sql becomes a one-row placeholder
                                        // with an empty uniqValue, so the viewer still receives a
                                        // shape it can read.
                                        if (i == Fcnt)
                                        {
                                            sql = "select *,'' as uniqValue from (select 1 as rows) t";

                                            if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                                            {
                                                if (getDynamic.Result.Count == 0)
                                                {
                                                    mainSql = "select *,'' as uniqValue from (select 1 as rows) t";
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    // A failed auto-property read stops the method with the
                                    // provider message.
                                    return new SelectResponse<string>(autoPropResponse.Message);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without download columns, the whole query is wrapped with a row_number
                    // column and aliased t.
                    sql = string.Join(" ", $"SELECT row_number() OVER (ORDER BY {DatasourceName}) AS rows, t.* from ({sql}) t");
                    if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                    {
                        if (getDynamic.Result.Count == 0)
                        {
                            mainSql = string.Join(" ", $"SELECT row_number() OVER (ORDER BY {DatasourceName}) AS rows, t.* from ({mainSql}) t");
                        }
                    }
                }
            }
            var response1 = await HandleSelectAsync(info, srequest.Identity, info.DbConnectionName, cacheHelper, srequest.UseCache, sql, cacheDependencyKeys: info.CacheDependencyKeys);
            return new SelectResponse<string>(response1.Item1);
        }
        else if (obj.ViewerTypeId == 109)
        {
            // Viewer type 109 gathers column options, runs one page of mainSql and returns the
            // options, data, aggregate list and tree columns as one serialized tuple.
            try
            {
                var req110 = srequest;
                var request110 = CardView(srequest, obj.ReportId, Permissions.CanAdd, Permissions.CanEdit, Permissions.CanDelete);
                var getcardviewCols = await GetCardviewDataListColumnsAsync(request110);
                if (getcardviewCols.Status == ResponseStatus.Success && getcardviewCols.Result != null)
                {
                    cardviewerCols = getcardviewCols.Result;
                    // Each card view column becomes an entry with displayText ColumnName, value
                    // AliasName and id ColumnIndex.
                    cardviewerCols.ForEach(r =>
                    {
                        kvpair = new Dictionary<string, string>();
                        kvpair.Add("displayText", r.ColumnName);
                        kvpair.Add("value", r.AliasName);
                        kvpair.Add("id", r.ColumnIndex.ToMyString());
                        DataListOptions.Add(kvpair);
                    });
                    // With filters, mainSql is replaced by the wrapped sql. Without them, each of
                    // sql and mainSql is wrapped separately.
                    if (getDynamic.Status == ResponseStatus.Success && getDynamic.Result != null)
                    {
                        if (getDynamic.Result.Count > 0)
                        {
                            var newsql = $"select row_number() OVER (ORDER BY {DatasourceName}) AS rows, t.* from ({sql}) t";
                            sql = newsql;
                            mainSql = sql;
                        }
                        else
                        {
                            var mainsql = $"select row_number() OVER (ORDER BY {DatasourceName}) AS rows, t.* from ({mainSql}) as t";
                            sql = $"select row_number() OVER (ORDER BY {DatasourceName}) AS rows, t.* from ({sql}) as t";
                            mainSql = mainsql;
                        }
                    }
                }

                SelectRequest reqData = new SelectRequest(mainSql)
                {
                    Parameters = parameters,
                    Sorting = sList,
                    Identity = srequest.Identity,
                };
                // Aggregate Sum on column Amount gives "sum(amount) as amountSum", with the
                // aggregate name appended in its original case.
                var query = obj.Query.Select(x => x.Aggr.ToLower() + "(" + x.Column.ToLower() + ") as " + x.Column.ToLower() + "" + x.Aggr).ToArray();

                // Each aggregate expression becomes an entry whose colindex counts up from 1 and
                // whose displayText and value are both the expression.
                int colIndex = 1;
                JArray jarr = new JArray();
                foreach (var q in query)
                {
                    JObject jObj = new JObject
                    {
                        { "colindex", colIndex.ToMyString()},
                        {"displayText", q},
                        {"value", q},
                        {"repcolid", 0},
                        {"type", ""}
                    };
                    jarr.Add(jObj);
                    colIndex = colIndex + 1;
                }
                string filters = jarr?.ToMyString();

                // The report's where, group-by and order-by fragments are appended in that order
                // after the trimmed query.
                reqData.Query = $"{reqData.Query.TrimStart().TrimEnd().Trim()} {info.Filters.Where} {info.Filters.GroupBy} {info.Filters.OrderBy}";
                if (!string.IsNullOrWhiteSpace(reqData.Query))
                {
                    // PageSize and Page are used only when stored as int values, with defaults of
                    // 75 and 1. Page 3 with size 20 gives "LIMIT 20 OFFSET 40".
                    var pageSize = req110.Custom.TryGetValue("PageSize", out var tempPageSize) && tempPageSize is int ? (int)tempPageSize : 75;
                    var page = req110.Custom.TryGetValue("Page", out var tempPage) && tempPage is int ? (int)tempPage : 1;

                    reqData.Query = string.Concat(reqData.Query, " LIMIT ", pageSize, " OFFSET ", ((page - 1) * pageSize), ";");
                }

                SelectResponse<DataTable> data;
                if (!string.IsNullOrWhiteSpace(reqData.Query))
                    data = await HandleSelectAsync<DataTable>(info, reqData.Identity, info.DbConnectionName, cacheHelper, reqData.UseCache, reqData.Query, reqData.Parameters, cacheDependencyKeys: info.CacheDependencyKeys);
                else
                    return new SelectResponse<string>("Cannot execute empty query");

                // Tree columns are read from the result table. Any "DBNull" strings in the data
                // JSON become null before the four parts are packed into the tuple.
                string nestcolumn = CsvHelper.Read<TreeColumns>(data.Result)?.ToMyString();
                var returnTup = new Tuple<string, string, string, string>(DataListOptions.ToJson(), GetDataAsJson(data)?.Replace("\"DBNull\"", "null"), filters, nestcolumn);
                return new SelectResponse<string>(returnTup?.ToJson());
            }
            catch (Exception exp)
            {
                // Any exception in this branch is caught here, and control continues to the final
                // message.
                var ex = exp.Message + exp.StackTrace + exp.InnerException;
            }

        }

        // Reached for viewer types other than 107 to 110, for empty 110 query text, or after an
        // exception in the 109 branch.
        return new SelectResponse<string>("Improper request");
    }
}
