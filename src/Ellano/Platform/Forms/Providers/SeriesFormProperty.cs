/*
 * Handles a series form property. Saving is passed to the form manager, and the join hook adds
 * nothing. Export rewrites the stored series setting so that it names its form by unique id and
 * its form property by name, with numeric ids zeroed. Delete looks up the series setting that
 * refers to the given form property and removes it.
 */
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Form = Ellano.Platform.Forms.Infos.Form;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class SeriesFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.SeriesFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }
        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            Requests.SeriesSetting deserializeObj = JsonHelper.DeserializeJson<Requests.SeriesSetting>(jsonobj);
            string formuniqueid = "";
            // A FormId of 0 means no form is linked, so the lookup is skipped and FormUniqueId
            // stays empty.
            if(deserializeObj.FormId != 0)
            {
                SelectResponse<Form> forminfo = await _formManager.GetFormAsync(srequest, deserializeObj.FormId);
                formuniqueid = forminfo.Result.FormUniqueId;
            }
            // The form property's name is stored in FormPropertUniqueId and acts as its portable
            // key, while every numeric id is set to 0. IsManualSeries is copied unchanged.
            Requests.SeriesSetting Autoreq = new Requests.SeriesSetting()
            {
                SeriesSettingPropertyId = 0,
                FormPropertyId = 0,
                FormPropertUniqueId = deserializeObj.FormPropertyName,
                IsManualSeries = deserializeObj.IsManualSeries,
                DocPropertyId = 0,
                FormUniqueId = formuniqueid
               

            };
            controljson = System.Text.Json.JsonSerializer.Serialize(Autoreq);
            return controljson;
        }
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                // The setting is found through the form property that refers to it and is deleted
                // by its own SeriesSettingPropertyId; no match still returns success.
                SelectResponse<Infos.SeriesSetting> seriespropertyinfo = await _formManager.GetSerieSettingByRefFormpropertyIdAsync(srequest, FormPropertyId);
                if (seriespropertyinfo.Result != null)
                {
                    await _repository.DeleteAsync<Entities.SeriesSetting>(arequest, seriespropertyinfo.Result.SeriesSettingPropertyId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch(Exception e)
            {
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
        }
    }
}
