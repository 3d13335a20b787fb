/*
 * Saves one app configuration inside a transaction, inserting it when its id is 0 or else updating
 * the stored record, and then brings its form-role links in line with its setting URL type. The
 * installed app's version guid is filled in when the caller gives none, and the request fields are
 * copied onto the entity and saved through the repository. On an update of a non-form
 * configuration, its stored form roles are deleted. For a form configuration, listed roles are
 * deleted and the supplied roles are saved. Each failure path rolls back, and the success path
 * commits, only when this call started the transaction.
 */
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager
    {
        [ActionMethod(ApiName = "Save AppConfiguration", AppName = "platform",
        Description = "save Appconfiguration", UniqueName = "ellano_navigation_appconfiguration_save",
        MethodName = "saveappconfiguration",
        ModuleName = "apps", PackageName = "ellano")]
        public async Task<ActionResponse<Ellano.Platform.Apps.Infos.AppConfiguration>> SaveAppConfigurationAsync(ActionRequest request, Ellano.Platform.Apps.Requests.AppConfiguration appconfiguration)
        {
            AppConfigurationEntity entity = new AppConfigurationEntity();
            var selectrequest = SelectRequest.FromRequest(request);
            // StartedLocal tells whether this call opened the transaction; when an outer caller
            // already holds one, commit and rollback are left to that caller.
            using var transaction = await request.BeginTransactionAsync();

            var installedapps = await GetInstalledAppAsync(selectrequest, appconfiguration.InstalledAppId);
            // The installed app is always looked up, but its VersionGuid is used only when the
            // caller left InstalledAppGuid null.
            appconfiguration.InstalledAppGuid = appconfiguration.InstalledAppGuid == null ? installedapps.Result.VersionGuid : appconfiguration.InstalledAppGuid;
            if (appconfiguration.AppConfigurationId == 0)
            {
                entity.__IsNewEntity = true;
                // Imported configurations keep the UniqueId they arrive with. Others get one built
                // from the setting name without spaces, so "Sales Report" becomes
                // "SalesReport_AppConfiguration_" followed by a new guid.
                if (!appconfiguration.IsFromImport)
                {
                    appconfiguration.UniqueId = $"{appconfiguration.SettingName.Replace(" ", "")}_AppConfiguration_{Guid.NewGuid()}";
                }
            }
            else
            {
                // Loading the stored entity keeps the values of any column this method does not
                // assign.
                entity = await _repository.GetAsync<AppConfigurationEntity>(selectrequest, appconfiguration.AppConfigurationId);
                entity.__IsNewEntity = false;
            }
            entity.InstalledAppId = appconfiguration.InstalledAppId;
            entity.SettingName = appconfiguration.SettingName;
            entity.SettingUrl = appconfiguration.SettingUrl;
            entity.Permission = (int)appconfiguration.Permission;
            entity.AppConfigType = (int)appconfiguration.AppConfigType;
            // Spaces are stripped here as well, so imported ids are stored without spaces too.
            entity.UniqueId = appconfiguration.UniqueId.Replace(" ", "");
            entity.IsDefault = appconfiguration.IsDefault;
            entity.InstalledAppGuid = appconfiguration.InstalledAppGuid;
            entity.WidgetId = appconfiguration.WidgetId;
            entity.Icon = appconfiguration.Icon;
            entity.JsFunction = appconfiguration.JsFunction;
            entity.PropertyIndex = appconfiguration.PropertyIndex;
            entity.Ungrouped = appconfiguration.Ungrouped;
            entity.SettingUrlType = (int)appconfiguration.SettingUrlType;
            entity.FormPrimaryColumn = appconfiguration.FormPrimaryColumn;
            entity.DynamicJs = appconfiguration.DynamicJs;
            entity.SettingDesignHtml = appconfiguration.SettingDesignHtml;
            entity.Description = appconfiguration.Description;
            entity.AppPermissionId = appconfiguration.AppPermissionId;
            entity.LinkWidgetId = appconfiguration.LinkWidgetId;
            entity.LinkAppId = appconfiguration.LinkAppId;
            entity.FormSize = (int)appconfiguration.FormSize;
            entity.LinkDashboardId = appconfiguration.DashboardId;
            entity.LinkDashboardGroupId = appconfiguration.DashboardGroupId;
            entity.ExcludeFromLock = appconfiguration.ExcludeFromLock;
            entity.statusid = appconfiguration.StatusId;
            entity.LinkProcName = appconfiguration.LinkProcName;
            entity.GroupName = appconfiguration.GroupName;
            // An update with no remote id keeps the one already stored.
            if (!string.IsNullOrEmpty(appconfiguration.RemoteId))
                entity.remoteid = appconfiguration.RemoteId;

            var actionresult = await _repository.SaveAsync<AppConfigurationEntity>(request, entity);
            // The saved entity replaces the local one so that __Id holds the key of a newly
            // inserted row, which the configuration read and the form-role saves below depend on.
            entity = actionresult.Result;
            if (actionresult.Status == ResponseStatus.Error)
            {
                if (transaction.StartedLocal)
                    await request.RollbackTransactionAsync();

                return ActionResponse<Ellano.Platform.Apps.Infos.AppConfiguration>.CreateErrorResponse("417", "Appconfiguraton Save failed");
            }

            // The configuration returned to the caller is read here, after the entity save and
            // before any form-role changes.
            var configuration = await GetConfigurationAsync(selectrequest, entity.__Id);


            // Only on an update of a non-form configuration, every row in ellanoforms_formroles
            // whose appconfigurationid matches is deleted, so roles left from when it was a form
            // do not remain.
            if (appconfiguration.AppConfigurationId != 0 && entity.SettingUrlType != Convert.ToInt32(SettingUrlType.Form))
            {
                EntityOptions options = new EntityOptions() { TableName = "ellanoforms_formroles", PkColumn = "appconfigurationid", Id = appconfiguration.AppConfigurationId };
                var actions = await _repository.DeleteAsync(request, options);
                if (actions.Status == ResponseStatus.Error)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Ellano.Platform.Apps.Infos.AppConfiguration>.CreateErrorResponse("417", "Form Role Deletion Failed");
                }
            }

            if (entity.SettingUrlType == Convert.ToInt32(SettingUrlType.Form))
            {
                if (!string.IsNullOrEmpty(appconfiguration.DeleteConfigurationIds))
                {
                    // The ids are pipe-separated, and "0" or empty entries are skipped, so
                    // "12|0||40" deletes roles 12 and 40.
                    string[] ids = appconfiguration.DeleteConfigurationIds.Split('|');
                    for (int i = 0; i < ids.Count(); i++)
                    {
                        if (ids[i] != "0" && !string.IsNullOrEmpty(ids[i]))
                        {
                            ActionResponse<FormRole> result1 = await _formManager.DeleteFormRoleAsync(request, Convert.ToInt64(ids[i]));
                        }
                    }
                }

                if (appconfiguration.FormRoles != null && appconfiguration.FormRoles.Count > 0)
                {
                    for (int i = 0; i < appconfiguration.FormRoles.Count; i++)
                    {
                        var configurationform = appconfiguration.FormRoles[i];

                        // An existing role for this configuration, form and role pair supplies its
                        // own FormRoleId, so the save updates that row. Without one, the caller's
                        // FormRoleId is used.
                        var formRoleResult = await _formManager.GetFormRoleAsync(selectrequest, entity.__Id, configurationform.FormId, configurationform.RoleId);

                        Ellano.Platform.Forms.Requests.FormRole Formrole = new Ellano.Platform.Forms.Requests.FormRole();
                        Formrole.FormId = configurationform.FormId;
                        Formrole.RoleId = configurationform.RoleId;
                        Formrole.AppConfigurationId = entity.__Id;
                        Formrole.JsText = configurationform.JsText;
                        Formrole.FormRoleId = formRoleResult.Result == null ? configurationform.FormRoleId : formRoleResult.Result.FormRoleId;

                        var result2 = await _formManager.SaveFormRoleAsync(request, Formrole);
                        // The first failing save rolls back and returns that save's own code and
                        // message, and roles saved earlier in the loop are undone only through
                        // that rollback.
                        if (result2.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();

                            return ActionResponse<Ellano.Platform.Apps.Infos.AppConfiguration>.CreateErrorResponse(result2.Code, result2.Message);
                        }
                    }
                }
            }

            if (transaction.StartedLocal)
                await request.CommitTransactionAsync();

            // The result carries the configuration read after the entity save.
            return ActionResponse<Ellano.Platform.Apps.Infos.AppConfiguration>.CreateSuccessResponse("Appconfiguraton saved Successfuly", configuration.Result);
        }
    }
}
