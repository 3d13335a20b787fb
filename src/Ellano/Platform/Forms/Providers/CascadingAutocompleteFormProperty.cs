/*
 * Handles a cascading autocomplete form property. Saving is passed to the form manager, and the
 * join hook adds nothing to a query. Export reads the stored settings JSON and looks up the linked
 * report, control and parent form property. It then writes new JSON in which every numeric id is
 * zeroed and the links are carried only by unique ids and names. Delete finds the property's
 * cascading record by form property id and removes it by its own CascadingId.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class CascadingAutocompleteFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.CascadingAutocompleteFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }

        /// <summary>
        /// No join is added for this property type, and null is returned instead of the query that
        /// was passed in.
        /// </summary>
        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;

        }

        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            // A null settings string skips every lookup, so the method returns an empty string
            // rather than JSON.
            if(jsonobj != null)
            {
                Requests.CascadingAutocomplete deserializeObj = JsonHelper.DeserializeJson<Requests.CascadingAutocomplete>(jsonobj);
                // The report is exported in full and embedded as ReportRequest, so the output
                // carries the report definition as well as its UniqueId.
                SelectResponse<Report> reportreq = await _reportmanager.ExportReportAsync(srequest, deserializeObj.ReportId, null);
                SelectResponse<Control> controlinfo = await _formManager.GetControlAsync(srequest, deserializeObj.ControlId);
                SelectResponse<Infos.FormProperty> parentFormpropertyinfo = await _formManager.GetFormPropertyAsync(srequest, deserializeObj.ParentFormPropertyId);


                // All numeric ids are set to 0 so the JSON holds no row keys. Links survive only
                // through ReportUniqueId, ControlUniqueId (null when no control is found),
                // FormUniqueId and ParentFormPropertyUniqueId, which takes the parent's
                // FormPropertyName. Column text, column value and ApplyFor are copied unchanged.
                Requests.CascadingAutocomplete cascAutocompleteReq = new Requests.CascadingAutocomplete()
                {
                    CascadingId = 0,
                    ControlId = 0,
                    DocPropertyId = 0,
                    FormPropertyId = 0,
                    FormId = 0,
                    ReportId = 0,
                    ReportColumnText = deserializeObj.ReportColumnText,
                    ReportColumnValue = deserializeObj.ReportColumnValue,
                    ApplyFor = deserializeObj.ApplyFor,
                    ParentFormPropertyId = 0,
                    ParentDocPropertyId = 0,
                    ReportRequest = reportreq.Result,
                    ReportUniqueId = reportreq.Result.UniqueId,
                    ControlUniqueId = controlinfo.Result == null ? null : controlinfo.Result.ControlUniqueId,
                    FormUniqueId = parentFormpropertyinfo.Result.FormUniqueId,
                    ParentFormPropertyUniqueId = parentFormpropertyinfo.Result.FormPropertyName


                };
                controljson = System.Text.Json.JsonSerializer.Serialize(cascAutocompleteReq);
            }
            return controljson;
           
        }
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                // There is at most one cascading record per form property, and finding none still
                // counts as success.
                SelectResponse<Infos.CascadingAutocomplete> cascadinginfo = await _formManager.GetCascadingAutoCompleteByFormPropertyIdAsync(srequest, FormPropertyId);
                if (cascadinginfo.Result != null)
                {
                    await _repository.DeleteAsync<CascadingAutocompleteEntity>(arequest, cascadinginfo.Result.CascadingId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception e)
            {
                // Any failure in the lookup or the delete is returned as an error response
                // carrying the exception message, instead of being thrown to the caller.
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
            
        }
       


    }


}
