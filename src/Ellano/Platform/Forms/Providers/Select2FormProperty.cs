/*
 * Handles the select2 field type's settings: saving is handed to the form manager, export turns
 * the stored autocomplete settings JSON into portable JSON, and delete removes the field's
 * autocomplete property row. Export deserializes the settings, fetches the report through the
 * report manager, and then builds a new settings object from both. Neither the join nor the
 * portability hook does any work.
 */
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// Settings handler for the select2 field type, backed by an autocomplete property that reads
    /// from a report.
    /// </summary>
    public class Select2FormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // All parsing and storage of obj happens in the form manager; this class adds nothing
            // before or after the call.
            return await _formManager.Select2FormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }

        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            // Null comes back in place of the query, so no column is joined for this field type.
            return null;
        }
        /// <summary>
        /// The report definition is embedded in full, along with its unique id, so it can be
        /// recreated on import.
        /// </summary>
        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            // jsonobj is read as a single autocomplete property object, and its ReportId drives
            // the report lookup on the next line.
            Requests.AutoCompleteProperty deserializeObj = JsonHelper.DeserializeJson<Requests.AutoCompleteProperty>(jsonobj);
            // The exported report supplies both the embedded ReportRequest and the ReportUniqueId.
            SelectResponse<Report> reportreq = await _reportmanager.ExportReportAsync(srequest, deserializeObj.ReportId, null);
            // Local ids (report, form, doc property, property row) are zeroed; AppConfigId is
            // copied as stored.
            Requests.AutoCompleteProperty Autoreq = new Requests.AutoCompleteProperty()
            {
                AutoCompleteIdColumn = deserializeObj.AutoCompleteIdColumn,
                AutoCompleteTextColumn = deserializeObj.AutoCompleteTextColumn,
                ReportId = 0,
                DataListName = deserializeObj.DataListName,
                IsTagSelect = deserializeObj.IsTagSelect,
                IsIncludeAllOption = deserializeObj.IsIncludeAllOption,
                FormId = 0,
                AppConfigId = deserializeObj.AppConfigId,
                DocPropertyId = 0,
                AutoCompleteFilterColumn = deserializeObj.AutoCompleteFilterColumn,
                AutoCompletePropertyId = 0,
                Parameters = deserializeObj.Parameters,
                ReportRequest = reportreq.Result,
                ReportUniqueId = reportreq.Result.UniqueId,

            };
            // The default System.Text.Json options are used, so property names keep their C#
            // casing.
            controljson = System.Text.Json.JsonSerializer.Serialize(Autoreq);
            return controljson;
        }
        /// <summary>
        /// This virtual hook returns null here and reads none of its parameters.
        /// </summary>
        public virtual Dictionary<string, object> GetIdColumnForPortability(SelectRequest request, long ParentFormPropertyId, IDictionary<string, object> reqObj, SimpleFormProperty formProperty, Dictionary<string, object> parameters, SimpleFormProperty tableformprops)
        {
            return null;
        }

        /// <summary>
        /// Removes the autocomplete property row for this field; having none still counts as
        /// success.
        /// </summary>
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                // The lookup needs a SelectRequest, which is built from the same action request
                // that the delete then uses.
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse<Infos.AutoCompleteProperty> autcompleteinfo = await _formManager.GetAutoCompletePropertyByFormPropertyIdAsync(srequest, FormPropertyId);
                // At most one row is removed; it is found by the field id and deleted by its own
                // AutoCompletePropertyId.
                if (autcompleteinfo.Result != null)
                {
                    await _repository.DeleteAsync<AutoCompletePropertyEntity>(arequest, autcompleteinfo.Result.AutoCompletePropertyId);
                }
                return ActionResponse.CreateSuccessResponse("success");

            }
            catch(Exception e)
            {
                // An exception from either the lookup or the delete becomes an error response that
                // carries only the message.
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
            
        }
    }

}
