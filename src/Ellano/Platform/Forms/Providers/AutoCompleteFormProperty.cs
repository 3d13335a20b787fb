/*
 * Handles an autocomplete form property. Saving is handed to the form manager. Export turns the
 * stored settings JSON into a portable JSON copy in which database ids give way to unique ids and
 * embedded report exports. Deletion removes the autocomplete row tied to a form property. The
 * inherited _formManager, _reportmanager, _appManager and _repository do all data access.
 */
using System.Text.Json;
using Ellano.Platform.Apps.Infos;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Core.Helpers;
using Ellano.Platform.Forms.Requests;
using Form = Ellano.Platform.Forms.Infos.Form;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class AutoCompleteFormProperty : FormProperty
    {
        /// <summary>
        /// Passes the request and the three ids straight to the form manager, which saves and
        /// builds the response.
        /// </summary>
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.AutoCompleteFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
        public async override Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            // The input is the property's stored settings JSON, and its numeric ids drive the
            // lookups below.
            Requests.AutoCompleteProperty deserializeObj = JsonHelper.DeserializeJson<Requests.AutoCompleteProperty>(jsonobj);

            // The main report is exported without any check. Its Result is dereferenced for
            // ReportUniqueId below, so ReportId must resolve to a report.
            SelectResponse<Report> reportreq = await _reportmanager.ExportReportAsync(srequest, deserializeObj.ReportId, null);
            SelectResponse<Form> forminfo = new SelectResponse<Form>();
            // A FormId of 0 means no linked form, so forminfo stays empty and FormUniqueId is
            // written as null.
            if(deserializeObj.FormId != 0)
            {
                forminfo = await _formManager.GetFormAsync(srequest, deserializeObj.FormId);
            }            
            // The configuration lookup runs even when AppConfigId is 0. A missing result leaves
            // the unique id as an empty string.
            SelectResponse<AppConfiguration> configurationinfo = await _appManager.GetConfigurationAsync(srequest, deserializeObj.AppConfigId);
            string appconfiguniqueid = "";
            if (configurationinfo.Result != null)
                appconfiguniqueid = configurationinfo.Result.UniqueId;

            SelectResponse<Report> TotalReportRequest = new SelectResponse<Report>();
            // The total-data report is exported only when ShowTotalReportData is set. Otherwise
            // TotalReportDataReportRequest takes the Result of an empty response.
            if (deserializeObj.ShowTotalReportData)
            {
                TotalReportRequest = await _reportmanager.ExportReportAsync(srequest, deserializeObj.TotalDataReportId, null);
            }

            // ReportId, FormId, DocPropertyId and AutoCompletePropertyId are zeroed, and unique
            // ids or embedded reports carry those links instead. AppConfigId is copied unchanged
            // next to AppConfigurationUniqueId.
            Requests.AutoCompleteProperty Autoreq = new Requests.AutoCompleteProperty()
            {
                AutoCompleteIdColumn = deserializeObj.AutoCompleteIdColumn,
                AutoCompleteTextColumn = deserializeObj.AutoCompleteTextColumn,
                AutoCompleteReturnIdColumn = deserializeObj.AutoCompleteReturnIdColumn,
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
                ReportUniqueId = reportreq.Result.UniqueId!,
                FormUniqueId = forminfo.Result == null ? null : forminfo.Result.FormUniqueId,
                AppConfigurationUniqueId = appconfiguniqueid,
                AdditionalDataColumn = deserializeObj.AdditionalDataColumn,
                ShowTotalReportData = deserializeObj.ShowTotalReportData,
                TotalReportDataReportRequest = TotalReportRequest.Result,
                MappingIdColumn = deserializeObj.MappingIdColumn,
                MappingTextColumn = deserializeObj.MappingTextColumn,
            };
            // Uses System.Text.Json defaults, so property names keep their C# casing.
            controljson = System.Text.Json.JsonSerializer.Serialize(Autoreq);

            return controljson;
        }
        /// <summary>
        /// Virtual hook for subclasses. This implementation supplies no id columns and returns
        /// null.
        /// </summary>
        public virtual Dictionary<string, object>? GetIdColumnForPortability(SelectRequest request, long ParentFormPropertyId, IDictionary<string, object>? reqObj, SimpleFormProperty formProperty, Dictionary<string, object> parameters,  SimpleFormProperty? tableformprops)
        {
            return null;
           
        }

        /// <summary>
        /// Finds the autocomplete row by form property id and deletes it by its own
        /// AutoCompletePropertyId. Success is returned even when no row exists.
        /// </summary>
        public async override Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse<Infos.AutoCompleteProperty> autcompleteinfo = await _formManager.GetAutoCompletePropertyByFormPropertyIdAsync(srequest, FormPropertyId);
                if (autcompleteinfo.Result != null)
                {
                    await _repository.DeleteAsync<Forms.Entities.AutoCompletePropertyEntity>(arequest, autcompleteinfo.Result.AutoCompletePropertyId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch(Exception ex)
            {
                // Any exception from the lookup or the delete becomes an error response carrying
                // its message, instead of propagating.
                return ActionResponse.CreateErrorResponse("error", ex.Message);
            }
        }
    }
}
