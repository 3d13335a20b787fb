/*
 * Serves lookup data for form fields whose choices come from a report. Each public entry point
 * resolves an autocomplete property definition and runs that property's report through
 * GetDynamicReportDataAsync with a search term, paging values and optional column filters. The
 * multi-select path returns the report JSON as it is. The autocomplete path turns the rows into
 * Option entries, adding fallback or "Create New" entries. Two small lookups fetch one
 * autocomplete property by filtering the caller's request on a single column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Newtonsoft.Json;

using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Security.Principal;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using System.Threading.Tasks;
using Ellano.Platform.Forms;
using Microsoft.Extensions.Configuration;
using System.Linq.Expressions;
using Ellano.Platform.Analytics.Managers;
using System.Data.Common;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Analytics.Requests;
using System.Xml.Serialization;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;
using DataTable = System.Data.DataTable;

namespace Ellano.Platform.Forms.Managers
{
    partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Returns one page of the report bound to an autocomplete property. The page is chosen by
        /// search, PageIndex and Pagesize, and no column filters are applied. Ids, ColumnName and
        /// Value are accepted but not read here.
        /// </summary>
        [SelectMethod(ApiName = "get DynamicMultiSelectList", ParamName1 = "docpropertyid", ParamName2 = "ids", ParamName3 = "columnname", ParamName4 = "Value",
        ParamName5 = "search", ParamName6 = "pagesize", ParamName7 = "pageindex", ParamName8 = "formid", AppName = "platform",
        Description = "get autocomplete property by docpropertyid and formpropertyid", UniqueName = "ellano_platform_forms_getDynamicMultiSelectLists", MethodName = "GetDynamicMultiSelectLists", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<Json>> GetDynamicMultiSelectListsAsync(SelectRequest request, long DocPropertyId, string Ids, string ColumnName, string Value, string search, int Pagesize, int PageIndex, long FormId)
        {
            AppIdentity identity = request.Identity;
            if (identity == null) return null;
            // All later calls use this derived request rather than the incoming one.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            SelectResponse<AutoCompleteProperty> autocompleteinfo;
            // A FormId of 0 means the lookup is not scoped to a form, so the overload without a
            // form id is used.
            if (FormId != 0)
                autocompleteinfo = await this.GetAutoCompletePropertyAsync(srequest, DocPropertyId, FormId);
            else
                autocompleteinfo = await this.GetAutoCompletePropertyAsync(srequest, DocPropertyId);
            // A missing definition ends the call with an error before any report is run.
            if (autocompleteinfo.Result == null)
                return SelectResponse<Json>.CreateErrorResponse("error", "AutoComplete property not found");
            string idColumn = autocompleteinfo.Result.AutoCompleteIdColumn;
            List<DynamicFilters> parameters = new List<DynamicFilters>();
            // The property's AutoCompleteIdColumn is passed through, and the filter list is left
            // empty.
            SelectResponse<dynamic> jsondata = await this.GetDynamicReportDataAsync(srequest, autocompleteinfo.Result.ReportId, parameters, search, PageIndex, Pagesize, "", idColumn, true);
            if (jsondata.Status == ResponseStatus.Error)
            {
                return SelectResponse<Json>.CreateErrorResponse("error", jsondata.Message);
            }
            // Both branches return the same response. When the report produced non-empty data,
            // Count is first set to TotalRecords.
            if (jsondata.Result.Data != "")
            {
                jsondata.Result.Count = jsondata.TotalRecords;
                return SelectResponse<Json>.CreateSuccessResponse("success", jsondata.Result, jsondata.TotalRecords);
            }
            return SelectResponse<Json>.CreateSuccessResponse("success", jsondata.Result, jsondata.TotalRecords);
        }
        /// <summary>
        /// Produces the option list for an autocomplete field. It builds filters from ColumnName
        /// and Value, loads the property by FormPropertyId, and runs the first 10 report rows
        /// matching term. Each row is mapped to an Option.
        /// </summary>
        [SelectMethod(ApiName = "get dynamicautocomplete", ParamName1 = "docpropertyid", ParamName2 = "columnname", ParamName3 = "value", ParamName4 = "formpropertyid",
         ParamName5 = "formid", ParamName6 = "bindeddata", ParamName7 = "term", ParamName8 = "authtoken", AppName = "platform",
        Description = "get autocomplete property by docpropertyid and formpropertyid", UniqueName = "ellano_platform_forms_getdynamicautocompletebydocpropertyid", MethodName = "autocomplete", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Option>>> GetDynamicAutoCompleteAsync(SelectRequest request, long DocPropertyId, string ColumnName, string Value, long FormPropertyId, long FormId, string BindedData, string term, string authtoken)
        {
            AppIdentity identity = request.Identity;
            if (identity == null) return null;
            // Starts as an empty table rather than null. If no report data is loaded, the row
            // check below still runs and yields "No item found".
            DataTable data = new DataTable();
            Dictionary<string, string> ParameterList = new Dictionary<string, string>();
            List<DynamicFilters> dynfilters = new List<DynamicFilters>();
            // Parsing is skipped only when both ColumnName and Value are the sentinel "0". If only
            // one is "0", it is still split.
            if (ColumnName != "0" || Value != "0")
            {
                // Names and values are paired by index. For example, "city,state" with "Paris|,FR"
                // gives city=Paris and state=FR, once the leading comma is trimmed.
                string[] ColumnNames = ColumnName.Split(',');
                string[] Values = Value.Split('|');
                int j;

                for (var i = 0; i < ColumnNames.Length; i++)
                {
                    // This inner loop runs exactly once, with j equal to i. So Values must have at
                    // least as many entries as ColumnNames, or indexing throws.
                    for (j = i; j == i; j++)
                    {

                        // Empty values are skipped, so that column gets no filter. A repeated
                        // column name with a non-empty value makes Dictionary.Add throw.
                        if (Values[j] != "")
                        {
                            Values[j] = Values[j].TrimStart(',');
                            ParameterList.Add(ColumnNames[i], Values[j]);
                            DynamicFilters d = new DynamicFilters();
                            d.ParameterName = ColumnNames[i];
                            d.ParameterValue = Values[j];
                            // Every filter built here gets ExpOp 1.
                            d.ExpOp = 1;
                            dynfilters.Add(d);
                        }
                    }

                }
            }
            SelectResponse<AutoCompleteProperty> autocompleteinfo;
            // A zero FormPropertyId returns a "417" error before any report is queried.
            if (FormPropertyId != 0)
            {
                autocompleteinfo = await this.GetAutoCompletePropertyByFormPropertyIdAsync(request, FormPropertyId);
            }
            else
            {
                return SelectResponse<List<Option>>.CreateErrorResponse("417", "FormPropertyId Cannot be Zero");
            }
            List<Option> options = new List<Option>();
            string additionaldatacolumn = "";
            string textColumn = "";
            string idColumn = "";
            if (autocompleteinfo.Result != null)
            {
                textColumn = autocompleteinfo.Result.AutoCompleteTextColumn;
                idColumn = autocompleteinfo.Result.AutoCompleteIdColumn;
                additionaldatacolumn = autocompleteinfo.Result.AdditionalDataColumn;
                // The report is always read from page index 0 with page size 10. BindedData is
                // passed through, and the final flag is false, unlike the multi-select call.
                SelectResponse<dynamic> jsondata = await this.GetDynamicReportDataAsync(request, autocompleteinfo.Result.ReportId, dynfilters, term, 0, 10, BindedData, idColumn, false);
                if (jsondata.Status == ResponseStatus.Error)
                {
                    // A report error becomes a single option whose text is the error message. The
                    // table stays empty, so "No item found" is appended after it.
                    options.Add(new Option(jsondata.Message, "", "", ""));
                }
                else if (jsondata.Result.Data != "")
                {
                    // Report rows arrive as JSON and are rebuilt as a DataTable. The configured
                    // column names must exist in it, or the row indexing below throws.
                    data = (DataTable)JsonConvert.DeserializeObject(jsondata.Result.Data, typeof(DataTable));
                }
            }
            IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();

            if (data != null)
            {
                if (data.Rows.Count > 0)
                {
                    foreach (DataRow dr in data.Rows)
                    {
                        string addData = "";
                        // An additional-data column of "null" as text is treated the same as no
                        // column.
                        if (!string.IsNullOrEmpty(additionaldatacolumn) && additionaldatacolumn != "null")
                        {
                            addData = dr[additionaldatacolumn].ToString();
                        }
                        // The text column value is used for the first two Option arguments, then
                        // the id value and the additional data.
                        options.Add(new Option(dr[textColumn].ToString(), dr[textColumn].ToString(), dr[idColumn].ToString(), addData));
                    }
                }
                else
                {
                    options.Add(new Option("No item found", "", "", ""));
                }
                // A "Create New" entry with id "-1" is appended only when an app configuration is
                // linked and the permission-checked lookup returns it.
                long AppConfigId = autocompleteinfo.Result != null ? autocompleteinfo.Result.AppConfigId : 0;
                if (AppConfigId != 0)
                {
                    var appConfigInfo = await _appManager.GetConfigurationWithPermissionAsync(request, AppConfigId);
                    if (appConfigInfo.Result != null)
                        options.Add(new Option("Create New", "Create New", "-1", ""));
                }
            }
            else
            {
                // Reached when deserialization produced a null table. Here "No item found" is
                // added only when no app configuration is linked, while the branch above adds it
                // whenever there are no rows.
                long AppConfigId = autocompleteinfo.Result != null ? autocompleteinfo.Result.AppConfigId : 0;
                if (AppConfigId != 0)
                {
                    var appConfigInfo = await _appManager.GetConfigurationWithPermissionAsync(request, AppConfigId);
                    if (appConfigInfo.Result != null)
                        options.Add(new Option("Create New", "Create New", "-1", ""));
                }
                else
                    options.Add(new Option("No item found", "", "", ""));
            }
            // The response is built directly with only Result set, and no status is set in this
            // method.
            return new SelectResponse<List<Option>>() { Result = options };
        }
        /// <summary>
        /// Parses ColumnName and Value with the same pairing rules into a local dictionary, then
        /// returns null in every path. It runs synchronously.
        /// </summary>
        public SelectResponse<List<Option>> GetDynamicAutoComplete_newAsync(SelectRequest request, long DocPropertyId, string ColumnName, string Value, long FormPropertyId, long FormId, string BindedData, string term, string authtoken)
        {
            AppIdentity identity = request.Identity;

            if (identity == null) return null;
            Dictionary<string, string> ParameterList = new Dictionary<string, string>();
            if (ColumnName != "0" || Value != "0")
            {
                string[] ColumnNames = ColumnName.Split(',');
                string[] Values = Value.Split('|');
                int j;

                for (var i = 0; i < ColumnNames.Length; i++)
                {
                    for (j = i; j == i; j++)
                    {

                        if (Values[j] != "")
                        {
                            Values[j] = Values[j].TrimStart(',');
                            ParameterList.Add(ColumnNames[i], Values[j]);

                        }

                    }

                }

            }
            return null;
        }

        /// <summary>
        /// Applies an equality filter on AutoCompletePropertyId through request.Filter, then
        /// expects a single matching row.
        /// </summary>
        public async Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropByAutoCompleteIdAsync(SelectRequest request, long AutoCompletePropertyId)
        {
            request.Filter(Exp.Eq(AutoCompleteProperty.Property.AutoCompletePropertyId.ToString(), AutoCompletePropertyId));
            return await GetSingleAsync<AutoCompleteProperty>(request);
        }
        /// <summary>
        /// Despite the method name, this matches the TextFormPropertyId column, not
        /// AutoCompletePropertyId.
        /// </summary>
        public async Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyByIdAsync(SelectRequest request, long TextFormPropertyId)
        {
            request.Filter(Exp.Eq(AutoCompleteProperty.Property.TextFormPropertyId.ToString(), TextFormPropertyId));
            return await GetSingleAsync<AutoCompleteProperty>(request);
        }
    }
}
