/*
 * Builds option lists for autocomplete form fields by reading a field's autocomplete settings,
 * running the linked dynamic report with one equality filter, and turning each result row into an
 * Option. GetCreateNewSavedDataAsync looks up the rows that match a known id value, and
 * GetCascadingAutocompleteDataAsync lists child rows for a chosen parent value and a search term.
 * Both read the report result as JSON into a DataTable and pick out the configured text and id
 * columns. When there is a warning or no rows, they return a single placeholder option instead of
 * an empty list.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using DataTable = System.Data.DataTable;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        #region AutoComplete
        [SelectMethod(ApiName = "get dynamicautocomplete", ParamName1 = "docpropertyid", ParamName2 = "idcolumnvalue", ParamName3 = "formpropertyid", ParamName4 = "formid", AppName = "platform", Description = "get autocomplete property by docpropertyid and formpropertyid", UniqueName = "ellano_platform_forms_getdynamiccreatenewselecteddata", MethodName = "createnewsaveddata", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Option>>> GetCreateNewSavedDataAsync(SelectRequest srequest, long DocPropertyId, string IdColumnValue, long FormPropertyId, long FormId)
        {
            // Settings come from one of two lookups: by document property and form when FormId is
            // set, otherwise by form property alone.
            SelectResponse<AutoCompleteProperty> autocompleteinfo = default;
            if (FormId != 0)
            {
                autocompleteinfo = await GetAutoCompletePropertyAsync(srequest, DocPropertyId, FormId);
            }
            else
            {
                autocompleteinfo = await GetAutoCompletePropertyByFormPropertyIdAsync(srequest, FormPropertyId);
            }
            string paramname = "";
            // The filter column is the return-id column when one is configured, otherwise the id
            // column; if no settings were found, paramname stays null and the filter step below is
            // skipped.
            if (!string.IsNullOrEmpty(autocompleteinfo.Result?.AutoCompleteReturnIdColumn))
            {
                paramname = autocompleteinfo.Result.AutoCompleteReturnIdColumn;
            }
            else
                paramname = autocompleteinfo.Result?.AutoCompleteIdColumn;
            List<Option> options = new List<Option>();
            // With no settings found, the method returns an empty option list rather than a
            // placeholder.
            if (autocompleteinfo.Result != null)
            {
                List<DynamicFilters> Filter = new List<DynamicFilters>();
                Filter.Add(new DynamicFilters { ParameterName = paramname, ParameterValue = IdColumnValue, ExpOp = (int)Ellano.Data.Expressions.Exp.Op.Eq });
                // Empty search term, paging arguments 0 and 10, and an equality filter on the id
                // column, so the query is narrowed to rows whose id equals IdColumnValue.
                SelectResponse<object> autodata = await GetDynamicReportDataAsync(srequest, autocompleteinfo.Result.ReportId, Filter, "", 0, 10, "", "", false);
                // A warning status becomes one option whose text is the report message, so the
                // caller still gets a displayable entry.
                if (autodata.Status == ResponseStatus.Warning)
                {
                    options.Add(new Option(autodata.Message, "", "", ""));
                }
                else
                {
                    // Result is read dynamically: its Data member must hold a JSON string that
                    // Json.NET can turn into a DataTable; a missing member fails at runtime.
                    DataTable data = (DataTable)JsonConvert.DeserializeObject(((dynamic)autodata.Result).Data, typeof(DataTable));
                    List<AutoCompleteProperty> model = new List<AutoCompleteProperty>();
                    if (data != null)
                    {
                        foreach (DataRow dr in data.Rows)
                        {
                            // Indexing a row by the configured text and id column names throws if
                            // the report lacks either column.
                            AutoCompleteProperty autocompletes = new AutoCompleteProperty()
                            {
                                AutoCompleteTextColumn = dr[autocompleteinfo.Result.AutoCompleteTextColumn].ToString(),
                                AutoCompleteIdColumn = dr[autocompleteinfo.Result.AutoCompleteIdColumn].ToString(),
                            };
                            string addldata = autocompleteinfo.Result.AdditionalDataColumn;
                            if (string.IsNullOrEmpty(addldata))
                            {
                                addldata = "";
                            }
                            // Additional data is copied only when the table has a column with that
                            // name, so reports without it still map cleanly.
                            if (dr.Table.Columns.Contains(addldata))
                            {
                                autocompletes.AdditionalDataColumn = dr[autocompleteinfo.Result.AdditionalDataColumn].ToString();
                            }
                            model.Add(autocompletes);
                        }
                        if (model.Count > 0)
                            options = model.Select((row) => new Option(row.AutoCompleteTextColumn, row.AutoCompleteTextColumn, row.AutoCompleteIdColumn, row.AdditionalDataColumn)).ToList();
                        else
                        {
                            options.Add(new Option("No item found", "", "", ""));
                        }

                    }
                    else
                    {
                        options.Add(new Option("No item found", "", "", ""));
                    }
                }
            }

            // The response carries only Result; no status or message is set here, so warnings
            // appear only inside the option list.
            var autoCompleteoption = new SelectResponse<List<Option>>
            {
                Result = options
            };
            return autoCompleteoption;
        }
        [SelectMethod(ApiName = "get cascading autocomplete", ParamName1 = "formpropertyid", ParamName2 = "parentidcolumn", ParamName3 = "parentcolumnvalue", ParamName4 = "parentformpropertyid", ParamName5 = "term", ParamName6 = "authtoken", AppName = "platform", Description = "get cascading autocomplete property by formpropertyid and parameters", UniqueName = "ellano_platform_forms_getcascadingautocompletebyformpropertyid", MethodName = "getcascadingautocompletedata", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Option>>> GetCascadingAutocompleteDataAsync(SelectRequest srequest, long FormPropertyId, string ParentIdColumn, string ParentColumnValue, long ParentFormPropertyId, string term, string authtoken)
        {
            // Starts as an empty table, not null, so when no cascading settings exist the row loop
            // finds nothing and the "No item found" option is produced.
            DataTable data = new DataTable();

            Dictionary<string, string> ParameterList = new Dictionary<string, string>();
            // This dictionary is filled but not passed on; filtering goes through the
            // DynamicFilters list below.
            ParameterList.Add(ParentIdColumn, ParentColumnValue);


            var cascInfo = await GetCascadingAutoCompleteByFormPropertyIdAsync(srequest, FormPropertyId);
            // Text and id column names come from the cascading settings and are null when no
            // settings exist; they are only used while reading rows.
            string textColumn = cascInfo.Result?.ReportColumnText;
            string idColumn = cascInfo.Result?.ReportColumnValue;

            List<Option> options = new List<Option>();
            if (cascInfo.Result != null)
            {
                long reportId = cascInfo.Result.ReportId;

                List<DynamicFilters> Filter = new List<DynamicFilters>();
                Filter.Add(new DynamicFilters { ParameterName = ParentIdColumn, ParameterValue = ParentColumnValue, ExpOp = (int)Ellano.Data.Expressions.Exp.Op.Eq });
                // The term is passed as the search text, and the parent column and value form an
                // equality filter, e.g. ParentIdColumn "CountryId" with value "5" keeps only rows
                // where CountryId equals 5.
                SelectResponse<object> autoData = await GetDynamicReportDataAsync(srequest, reportId, Filter, term, 0, 0, "", "", false);
                if (autoData.Status == ResponseStatus.Warning)
                {
                    // After a warning, data is still the empty table, so the later check also adds
                    // "No item found"; the caller gets the message followed by that placeholder.
                    options.Add(new Option(autoData.Message, "", "", ""));
                }
                else
                {
                    data = (DataTable)JsonConvert.DeserializeObject(((dynamic)autoData.Result).Data, typeof(DataTable));
                }

            }

            List<AutoCompleteProperty> model = new List<AutoCompleteProperty>();
            if (data != null)
            {
                foreach (DataRow dr in data.Rows)
                {
                    AutoCompleteProperty autocompletes = new AutoCompleteProperty()
                    {
                        AutoCompleteTextColumn = dr[textColumn].ToString(),
                        AutoCompleteIdColumn = dr[idColumn].ToString(),
                    };
                    model.Add(autocompletes);
                }
                if (model.Count > 0)
                    options = model.Select((row) => new Option(row.AutoCompleteTextColumn, row.AutoCompleteTextColumn, row.AutoCompleteIdColumn)).ToList();
                else
                {
                    options.Add(new Option("No item found", "", ""));
                }

            }
            else
            {
                options.Add(new Option("No item found", "", ""));
            }

            var autoCompleteoption = new SelectResponse<List<Option>>
            {
                Result = options
            };
            return autoCompleteoption;
        }
        #endregion
    }
}
