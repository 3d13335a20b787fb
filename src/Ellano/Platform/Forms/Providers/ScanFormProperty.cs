/*
 * Implements the scan kind of form property on top of FormProperty. SaveAsync passes the save to
 * the form manager, and ExportAsync rewrites the stored scan settings as portable JSON.
 * DeleteAsync finds the scan property by form property id and removes it through the repository.
 * Only the async save, export and delete are overridden, so the sync Save, Export and Delete still
 * behave as in the base class.
 */
using System;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;

namespace Ellano.Platform.Forms.Providers
{
    public class ScanFormProperty: FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
          // Passes every argument straight to the form manager; this class adds no checks of its
          // own.
          return await _formManager.ScanFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }

        /// <summary>
        /// Returns null just as the base does, and JoinAsync is not overridden, so both join
        /// variants yield null for scan properties.
        /// </summary>
        public override Select Join(SelectRequest request, Select sql, string Table, string Column, long FormPropertyId) {
            return null;
        }

        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            string ActionProviderUniqueId = "";

            // The input JSON supplies the numeric FormPropertyId, ReportId and ActionProviderId.
            // If deserialisation yields null, reading deserializeObj.FormPropertyId on the next
            // line throws.
            Ellano.Platform.Forms.Requests.ScanProperty deserializeObj = JsonHelper.DeserializeJson<Ellano.Platform.Forms.Requests.ScanProperty>(jsonobj);
            SelectResponse<Ellano.Platform.Forms.Infos.FormProperty> formpropertyinfo = await _formManager.GetFormPropertyAsync(srequest, deserializeObj.FormPropertyId);
            // Starts with a fresh response so that reportreq is not null when ReportId is 0 and no
            // export call is made.
            SelectResponse<Report> reportreq = new SelectResponse<Report>();
            // Zero means no linked report. For example, ReportId 0 skips the export, while
            // ReportId 12 exports report 12 with null as the third argument.
            if (deserializeObj.ReportId != 0)
            {
                reportreq = await _reportmanager.ExportReportAsync(srequest, deserializeObj.ReportId, null);
            }
            // If the provider id is 0 or its lookup returns no result, ActionProviderUniqueId
            // stays an empty string rather than becoming null.
            if (deserializeObj.ActionProviderId != 0)
            {
                SelectResponse<Ellano.Platform.Forms.Infos.ActionProvider> actionproviderinfo = await _formManager.GetFormActionAsync(srequest, deserializeObj.ActionProviderId);
                if (actionproviderinfo.Result != null)
                    ActionProviderUniqueId = actionproviderinfo.Result.UniqueId;
            }

            // Numeric ids are set to 0 and replaced by unique ids and names, so the output does
            // not carry this database's ids. Each lookup result is null-checked, so a missing form
            // property or report yields null fields instead of an exception.
            Ellano.Platform.Forms.Requests.ScanProperty scanreq = new Ellano.Platform.Forms.Requests.ScanProperty()
            {
                ScanPropertyId = 0,
                FormPropertyName = formpropertyinfo.Result == null ? null : formpropertyinfo.Result.FormPropertyName,
                SettingMethod = deserializeObj.SettingMethod,
                MinLength = deserializeObj.MinLength,
                MaxLength = deserializeObj.MaxLength,
                DocPropertyName = formpropertyinfo.Result == null ? null : formpropertyinfo.Result.DocPropertyName,
                JsUrl = deserializeObj.JsUrl,
                FilterColumn = deserializeObj.FilterColumn,
                TemplateText = deserializeObj.TemplateText,
                ReportRequest = reportreq.Result,
                ReportUniqueId = reportreq.Result == null ? null : reportreq.Result.UniqueId,
                ReportId = 0,
                FormPropertyId = 0,
                DocPropertyId = 0,
                FormUniqueId = formpropertyinfo.Result == null ? null : formpropertyinfo.Result.FormUniqueId,
                SumColumn = deserializeObj.SumColumn,
                EnableCount=deserializeObj.EnableCount ,
                DisplayText=deserializeObj.DisplayText,
                ActionProviderUniqueId = ActionProviderUniqueId
            };

            // Uses System.Text.Json directly rather than JsonHelper, so naming and options follow
            // that serializer's defaults.
            controljson = System.Text.Json.JsonSerializer.Serialize(scanreq);
            return controljson;
        }

        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                // Derives a select request from the incoming action request so it can be used for
                // the lookup.
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse < Ellano.Platform.Forms.Infos.ScanProperty > scanpropertyinfo = await _formManager.GetScanPropertyByFormPropertyIdAsync(srequest, FormPropertyId);
                // Finding no scan property for this form property is not treated as an error; the
                // method still reports success.
                if (scanpropertyinfo.Result != null)
                {
                    await _repository.DeleteAsync<ScanPropertyEntity>(arequest, scanpropertyinfo.Result.ScanPropertyId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup or the delete become an error response carrying the
                // exception message instead of propagating to the caller.
                return ActionResponse.CreateErrorResponse("error", ex.Message);
            }
        }

    }
}
