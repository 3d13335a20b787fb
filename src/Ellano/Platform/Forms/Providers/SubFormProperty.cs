/*
 * Handles a sub-form property that links a parent form to a child form. Saving is handed to the
 * form manager. Export resolves the child form, parent form and installed app from their numeric
 * ids. It embeds an exported copy of the child form, plus the app's build request when the child
 * names a different app than the parent. It can add a _Duplicate suffix to the unique ids, then
 * emits JSON with the numeric ids zeroed. Deletion removes the sub-form row tied to a form
 * property.
 */
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class SubFormProperty : FormProperty
    {
        /// <summary>
        /// Hands saving to the form manager, which also builds the response.
        /// </summary>
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request,string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.SubFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }


        /// <summary>
        /// Adds no SQL join for this property type and returns null instead of the given Select.
        /// </summary>
        public override Select Join(SelectRequest request, Select sql,string Table,string Column, long FormPropertyId)
        {
            return null;
        }

        public async override Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            Requests.SubForm deserializeObj = JsonHelper.DeserializeJson<Requests.SubForm>(jsonobj);

            string ChildFormUniqueId = "";
            string ParentFormUniqueId = "";
            string Installedappuniqueid = "";

            // These are the defaults when ChildFormId is 0: an empty FormExport and App are
            // embedded, and the three unique ids stay empty unless the duplicate branch below
            // renames them.
            FormExport formreq = new FormExport();
            Apps.Providers.App appreq = new Apps.Providers.App();
            
            // All id resolution happens only when a child form is set. The child form's Result is
            // dereferenced, so ChildFormId must resolve to an existing form.
            if (deserializeObj.ChildFormId != 0)
            {
                SelectResponse<Form> forminfo = await _formManager.GetFormAsync(srequest, deserializeObj.ChildFormId);
                ChildFormUniqueId = forminfo.Result.FormUniqueId;
                SelectResponse<InstalledApp> appinfo = new SelectResponse<InstalledApp>();
                if (deserializeObj.InstalledAppId != 0)
                {
                    appinfo = await _appManager.GetInstalledAppAsync(srequest, deserializeObj.InstalledAppId);
                }
                // With no InstalledAppId, or no app found, the installed app unique id is an empty
                // string.
                Installedappuniqueid = appinfo.Result != null ? appinfo.Result.UniqueId : "";

                SelectResponse<List<FormRole>> fomrrolesinfo = await _formManager.GetFormRolesByFormIdAsync(srequest, forminfo.Result.FormId);
                long AppConfigurationId = 0;
                if (fomrrolesinfo.Result != null && fomrrolesinfo.Result.Count > 0)
                {
                    foreach (FormRole formrole in fomrrolesinfo.Result)
                    {
                        AppConfigurationId = formrole.AppConfigurationId;
                    }
                }
                SelectResponse<Form> formdate = new SelectResponse<Form>();
                long parentinstalledAppId = 0;
                // The parent is looked up only when ParentFormId is set. Its unique id is
                // exported, and its installed app id is used in the comparison below.
                if (deserializeObj.ParentFormId != 0)
                {
                    formdate = await _formManager.GetFormAsync(srequest, deserializeObj.ParentFormId);
                    ParentFormUniqueId = formdate.Result.FormUniqueId;
                    parentinstalledAppId = formdate.Result.FormInstalledAppId;
                }
                // Example: InstalledAppId 7 with a parent in app 3 embeds both the form export and
                // app 7's build request. InstalledAppId 0, or a parent also in app 7, embeds only
                // the form export.
                if (deserializeObj.InstalledAppId != 0 && parentinstalledAppId != deserializeObj.InstalledAppId)
                {
                    formreq = await _formManager.ExportFormAsync(srequest, 0, "", deserializeObj.ChildFormId);
                    SelectResponse<Apps.Providers.App> response = await _appManager.BuildAppRequestAsync(srequest, deserializeObj.InstalledAppId, false, 0);
                    appreq = response.Result;
                }
                else
                {
                    formreq = await _formManager.ExportFormAsync(srequest, 0, "", deserializeObj.ChildFormId);
                }
            }

            string FormName = "";
            if (IsDuplicateForm)
            {
                if (formreq != null)
                {
                    //duplicate form check
                    SelectResponse<Form> info = await _formManager.GetFormAsync(srequest, formreq.FormUniqueId + "_Duplicate");
                    FormName = info.Result == null ? formreq.FormName + "_Duplicate" : formreq.FormName + "_Duplicate_1";
                    ChildFormUniqueId = info.Result == null ? formreq.FormUniqueId + "_Duplicate" : formreq.FormUniqueId + "_Duplicate_1";
                    // The new unique id and name go into the embedded form export and into the
                    // ChildFormName copied out below, so all three agree.
                    formreq.FormUniqueId = ChildFormUniqueId;
                    formreq.FormName = FormName;
                    deserializeObj.ChildFormName = FormName;
                    // The parent unique id gets its suffix by the same two-step check, even when
                    // ParentFormUniqueId is empty.
                    SelectResponse<Form> parentinfo = await _formManager.GetFormAsync(srequest, ParentFormUniqueId + "_Duplicate");
                    ParentFormUniqueId = parentinfo.Result == null ? ParentFormUniqueId + "_Duplicate" : ParentFormUniqueId + "_Duplicate_1";
                }
            }
            else
            {
                SelectResponse<Form> parentinfo = await _formManager.GetFormAsync(srequest, ParentFormUniqueId);
                if (parentinfo.Result != null)
                {
                    SelectResponse<InstalledApp> installedappinfo = await _appManager.GetInstalledAppAsync(srequest, parentinfo.Result.FormInstalledAppId);
                }
            }

            // Names and settings are kept, but ChildFormId, RelationPropertyId, ParentFormId and
            // InstalledAppId are zeroed. The unique ids and the embedded FormRequest and
            // AppRequest carry the links instead.
            Requests.SubForm Autoreq = new Requests.SubForm()
            {
                SubFormName = deserializeObj.SubFormName,
                ChildFormId = 0,
                ChildFormName = deserializeObj.ChildFormName,
                RelationPropertyName = deserializeObj.RelationPropertyName,
                RelationPropertyId = 0,
                EnableSubFormSettings = deserializeObj.EnableSubFormSettings,
                EnableListFormSettings = deserializeObj.EnableListFormSettings,
                ButtonName = deserializeObj.ButtonName,
                ParentFormId = 0,
                InstalledAppId = 0,
                ParentFormUniqueId = ParentFormUniqueId,
                ChildFormUniqueId = ChildFormUniqueId,
                Installedappuniqueid = Installedappuniqueid,
                FormRequest = formreq,
                AppRequest = appreq,
                FormPropertyName = deserializeObj.FormPropertyName,
                IsGridView =  deserializeObj.IsGridView,
                SubFormPropertiesListJson = deserializeObj.SubFormPropertiesListJson,
                TemplateHtml = deserializeObj.TemplateHtml
            };
            controljson = System.Text.Json.JsonSerializer.Serialize(Autoreq);

            return controljson;
        }
        /// <summary>
        /// Deletes the sub-form row found by form property id, using its own SubFormId. Success is
        /// returned even when no row exists, and any exception becomes an error response with its
        /// message.
        /// </summary>
        public async override Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse<Infos.SubForm> subforminfo = await _formManager.GetSubFormByFormPropertyIdAsync(srequest, FormPropertyId);
                if (subforminfo.Result != null)
                {
                    await _repository.DeleteAsync<Forms.Entities.SubFormEntity>(arequest, subforminfo.Result.SubFormId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("error", ex.Message);
            }
        }
    }
}
