/*
 * Fills a form's parameter dictionary with display text for an autocomplete property whose value
 * is a '|'-separated list of ids. Each id is looked up through the report named in the property's
 * autocomplete settings, with an equality filter on the id column. The text column of the first
 * returned row is collected for each id, and the texts are joined with '|'. The result is stored
 * under the property's column name plus "_text", in the same dictionary that is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using Ellano.Dependency;
using Ellano.Core;
using Ellano.Data;
using Ellano.Platform.Analytics;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Requests;
using Ellano.Platform.Objects;
using Ellano.Platform.Objects.Forms.Requests;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano;
using System.Dynamic;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Common.Managers;
using Ellano.Data.Expressions;
using System.Text.Json;
using Newtonsoft.Json;
using Ellano.Platform.Apps.Infos;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;
using DataTable = System.Data.DataTable;
namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {

        #region global methods

        private async Task<Dictionary<string, object>> AssigningSelect2TextValuesAsync(SelectRequest srequest, SimpleFormProperty FormPropertyObj, string IdValues, Dictionary<string, object> Parameters)
        {

            string selectedText = "";
            if (!Parameters.ContainsKey(FormPropertyObj.PropColumnName + "_Text"))
            {
                // An empty id list skips every lookup, so an empty string is stored.
                if (IdValues != "")
                {
                    string[] IdValuesArray = IdValues.Split('|');
                    foreach (string id in IdValuesArray)
                    {
                        // The autocomplete settings are parsed from the property's
                        // PropertyHtmlText JSON. They supply the report id and the names of the id
                        // and text columns used below.
                        AutoCompleteProperty? select2Obj = JsonHelper.DeserializeJson<AutoCompleteProperty>(FormPropertyObj.PropertyHtmlText);
                        List<Ellano.Platform.Analytics.Requests.DynamicFilters>? Filter = new List<Ellano.Platform.Analytics.Requests.DynamicFilters>();
                        Filter.Add(new Ellano.Platform.Analytics.Requests.DynamicFilters() { ParameterName = select2Obj.AutoCompleteIdColumn, ParameterValue = id, ExpOp = (int)Exp.Op.Eq });

                        // Asks for the first page of up to 10 rows, but only the first row is
                        // read.
                        SelectResponse<dynamic> jsondata = await GetDynamicReportDataAsync(srequest, select2Obj.ReportId, Filter, "", 0, 10, "", "", false);
                        if (jsondata.Status == ResponseStatus.Success && jsondata.Result.Data != "")
                        {
                            DataTable data = (DataTable)JsonConvert.DeserializeObject(jsondata.Result.Data, typeof(DataTable));
                            if (data.Rows.Count > 0)
                            {
                                // An id whose lookup fails or returns no row adds nothing. For
                                // example, with ids "3|7" where only 7 is found, the result holds
                                // just the text for 7.
                                selectedText += data.Rows[0][select2Obj.AutoCompleteTextColumn].ToString() + "|";
                            }
                        }
                    }
                    // Drops the trailing separator, so "Alpha|Beta|" becomes "Alpha|Beta".
                    selectedText = selectedText.TrimEnd('|');
                }

                // Adds the key when it is absent and overwrites the value when it is present.
                if (!Parameters.ContainsKey(FormPropertyObj.PropColumnName + "_text"))
                    Parameters.Add(FormPropertyObj.PropColumnName + "_text", selectedText);
                else Parameters[FormPropertyObj.PropColumnName + "_text"] = selectedText;
            }

            return Parameters;
        }

        #endregion
    }
}
