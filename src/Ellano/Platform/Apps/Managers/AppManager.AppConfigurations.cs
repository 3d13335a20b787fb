/*
 * Handles app configurations, app dependents and app groups for the app manager. An export turns a
 * stored configuration into a portable object: the setting URL type picks which linked item is
 * looked up, and numeric ids are replaced with names or unique ids. Status updates and deletes run
 * inside a request transaction. They commit or roll back only when StartedLocal is true, so an
 * outer transaction that is already open is left for its owner to finish. The query methods build
 * expression filters on the SelectRequest passed in and change it, and GetListAsync or
 * GetSingleAsync then run the query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager, IManager
    {
        /// <summary>
        /// Builds the export from ConfigInfo and AppInfo, returning error code "417" for a null
        /// argument before any lookup runs. Each if-block below compares SettingUrlType to a
        /// different enum member, and only a matching block does a lookup. A failed lookup ends the
        /// export with a "417" error, and no partial object is returned.
        /// </summary>
        public async Task<SelectResponse<Providers.AppConfiguration>> ExportConfigurationAsync(SelectRequest srequest, Infos.AppConfiguration ConfigInfo, Infos.InstalledApp AppInfo)
            {
                if (AppInfo == null)
                {
                    return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "App info is null");
                }
                if (ConfigInfo == null)
                {
                    return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Configuration info is null");
                }
                FormExport formData = null;
                // Starts as an empty list, so a configuration that is not of the Forms type
                // exports an empty FormRoles list rather than null.
                var formRoleProviders = new List<FormRoleExport>();
                Widget lnkWidgetResponse = null;
                // The link names and app unique id default to empty strings; they stay empty
                // unless their matching setting type is found below.
                var lnkDashboardName = string.Empty;
                var lnkDashboardGrpName = string.Empty;
                var lnkAppUniqueId = string.Empty;
                if (ConfigInfo.SettingUrlType == (int)Enums.SettingUrlType.Forms)
                {
                    SelectResponse<List<Ellano.Platform.Forms.Infos.FormRole>> formRoles = await _formManager.GetFormRolesbyconfigidAsync(srequest, ConfigInfo.AppConfigurationId);
                    // A Forms configuration with no form roles cannot be exported; both a null and
                    // an empty result give the same error.
                    if (formRoles.Result == null || formRoles.Result.Count == 0)
                    {
                        return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Form Roles info does not exist");
                    }
                    for (int i = 0; i < formRoles.Result.Count; i++)
                    {
                        FormRoleExport formRole = new FormRoleExport
                        {
                            FormName = formRoles.Result[i].FormName,
                            FormUniqueId = formRoles.Result[i].FormUniqueId,
                            RoleName = formRoles.Result[i].RoleId == 0 ? "All" : formRoles.Result[i].RoleName,
                            AppConfigurationUniqueId = ConfigInfo.UniqueId,
                            JsText = formRoles.Result[i].JsText
                        };
                        formRoleProviders.Add(formRole);
                    }
                }
                if (ConfigInfo.SettingUrlType == (int)Enums.SettingUrlType.Link)
                {
                    // Only an Error status stops the export; any other status keeps
                    // lnkResponse.Result, even when it is null, as LinkWidgetObj.
                    SelectResponse<Widget> lnkResponse = await _layoutManager.ExportWidgetsAsync(srequest, ConfigInfo.LinkWidgetId, false, ConfigInfo.InstalledAppId);
                    if (lnkResponse.Status == ResponseStatus.Error)
                    {
                        // The message from the widget export is added after the prefix, so the
                        // caller sees why it failed.
                        return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Error while exporting link widget : -" + lnkResponse.Message);
                    }
                    lnkWidgetResponse = lnkResponse.Result;
                }
                if (ConfigInfo.SettingUrlType == (int)Enums.SettingUrlType.LinkDashboard)
                {
                    // The portlet manager is taken from the dependency container at this point
                    // rather than from a field.
                    IPortletManager portletmanager = DependencyConfig.Resolve<IPortletManager>();
                    SelectResponse<Themes.Infos.Portlet> lnkDashboardInfo = await portletmanager.GetPortletAsync(srequest, ConfigInfo.LinkDashboardId);
                    // Both tests run after the lookup: a null result fails, and so does a
                    // LinkDashboardId of 0, even when the lookup returned a portlet for it.
                    if (lnkDashboardInfo.Result == null || ConfigInfo.LinkDashboardId == 0)
                    {
                        return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Link Dashboard info does not exist");
                    }
                    lnkDashboardName = lnkDashboardInfo.Result.PortletName;
                    // A dashboard link exports both the portlet name and the name of its group, so
                    // both can be matched by name later.
                    lnkDashboardGrpName = lnkDashboardInfo.Result.PortletGroupName;
                }
                if (ConfigInfo.SettingUrlType == (int)Enums.SettingUrlType.LinkGroupDashboard)
                {
                    IPortletManager portletmanager = DependencyConfig.Resolve<IPortletManager>();
                    SelectResponse<Themes.Infos.PortletGroup> lnkDashboardGrpInfo = await portletmanager.GetGroupAsync(srequest, ConfigInfo.LinkDashboardGroupId);
                    // The same rule as the dashboard case: a null group or a LinkDashboardGroupId
                    // of 0 is rejected.
                    if (lnkDashboardGrpInfo.Result == null || ConfigInfo.LinkDashboardGroupId == 0)
                    {
                        return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Link Dashboard grp info does not exist");
                    }
                    // Only the group name is set for a group link; LinkDashboardName stays an
                    // empty string.
                    lnkDashboardGrpName = lnkDashboardGrpInfo.Result.PortletGroupName;
                }
                if (ConfigInfo.SettingUrlType == (int)Enums.SettingUrlType.LinkApp)
                {
                    // Uses this manager's own installed-app lookup, and only the linked app's
                    // UniqueId goes into the export.
                    SelectResponse<Infos.InstalledApp> appInfo = await GetInstalledAppAsync(srequest, ConfigInfo.LinkAppId);
                    if (appInfo.Result == null || ConfigInfo.LinkAppId == 0)
                    {
                        return SelectResponse<Providers.AppConfiguration>.CreateErrorResponse("417", "Link app info does not exist");
                    }
                    lnkAppUniqueId = appInfo.Result.UniqueId;
                }
                // Copies the stored fields across, casting the stored integers to their enums and
                // wrapping both UniqueIds in UniqueKey. VersionGuid is carried as RemoteId.
                var configObj = new Providers.AppConfiguration
                {
                    AppName = new UniqueKey(AppInfo.UniqueId),
                    FormPrimaryColumn = ConfigInfo.FormPrimaryColumn,
                    Icon = ConfigInfo.Icon,
                    IsDefault = ConfigInfo.IsDefault,
                    JsFunction = ConfigInfo.JsFunction,
                    Permission = (PermissionLevel)ConfigInfo.Permission,
                    PropertyIndex = ConfigInfo.PropertyIndex,
                    SettingName = ConfigInfo.SettingName,
                    SettingUrl = ConfigInfo.SettingUrl,
                    SettingDesignHtml = ConfigInfo.SettingDesignHtml,
                    SettingUrlType = (Enums.SettingUrlType)ConfigInfo.SettingUrlType,
                    AppConfigType = (Themes.Enums.AppConfigType)ConfigInfo.AppConfigType,
                    Ungrouped = ConfigInfo.Ungrouped,
                    UniqueKey = new UniqueKey(ConfigInfo.UniqueId),
                    FormData = formData,
                    DynamicJs = ConfigInfo.DynamicJs,
                    SystemName = ConfigInfo.SystemName,
                    RemoteId = ConfigInfo.VersionGuid,
                    FormSize = (Themes.Enums.Size)ConfigInfo.FormSize,
                    FormRoles = formRoleProviders,
                    ExcludeFromLock = ConfigInfo.ExcludeFromLock,
                    StatusId = ConfigInfo.StatusId,
                    LinkDashboardName = lnkDashboardName,
                    LinkDashboardGroupName = lnkDashboardGrpName,
                    LinkAppUniqueId = lnkAppUniqueId,
                    LinkProcName = ConfigInfo.LinkProcName,
                    LinkWidgetObj = lnkWidgetResponse,
                    GroupName = ConfigInfo.GroupName
                };
                // A success carries code "200" and the filled object.
                return SelectResponse<Providers.AppConfiguration>.CreateSuccessResponse("200", configObj);
            }

        /// <summary>
        /// Loads the configuration, then hides it from non-admin callers who have no permission on
        /// it.
        /// </summary>
        public async Task<SelectResponse<Infos.AppConfiguration>> GetConfigurationWithPermissionAsync(SelectRequest srequest, long AppConfigId)
        {
            SelectResponse<Infos.AppConfiguration> configInfo = await GetConfigurationAsync(srequest, AppConfigId);
            // Admins skip the check, and so does a configuration that was not found.
            if (configInfo.Result != null && !srequest.Identity.IsAdmin)
            {
                // Writes the configuration's AppPermissionId onto the caller's request, which
                // CheckPermissionAsync then reads. The value stays set on srequest after this
                // method returns.
                srequest.AppPermissionId = configInfo.Result.AppPermissionId;
                PermissionLevel permissionLevel = await base.CheckPermissionAsync(srequest);
                if (permissionLevel == PermissionLevel.None)
                {
                    // A None permission clears Result but leaves the response status as it was, so
                    // the caller gets a response with a null result rather than an error.
                    configInfo.Result = null;
                }
            }
            return configInfo;
        }

        // Status
        [ActionMethod(ApiName = "Update AppConfiguration Status", Description = "update appconfiguration status by appconfigurationid", UniqueName = "ellano_navigation_apps_updateeappconfigurationstatus", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "updatestatus", ParamName1 = "appconfigurationid", ParamName2 = "statusid")]
        public async Task<ActionResponse<Infos.AppConfiguration>> UpdateAppConfigurationStatusAsync(ActionRequest request, long AppConfigurationId, int StatusId)
        {
            AppConfigurationEntity entity = new AppConfigurationEntity();
            // The transaction starts before the read, so the read and the save share it when an
            // outer transaction is already open.
            using var requestTrans = await request.BeginTransactionAsync();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The entity is read through a SelectRequest built from the action request; a null
            // means no row exists for the id.
            entity = await BaseManager._repository.GetAsync<AppConfigurationEntity>(srequest, AppConfigurationId);
            if (entity != null)
            {
                // Only statusid changes; every other column is saved as it was loaded.
                entity.statusid = StatusId;
                ActionResponse<AppConfigurationEntity> res = await BaseManager._repository.SaveAsync<AppConfigurationEntity>(request, entity);
                if (res.Status == ResponseStatus.Error)
                {
                    // The rollback happens only if this call opened the transaction; otherwise the
                    // outer owner decides.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.AppConfiguration>.CreateErrorResponse(message: "App configuration status updation failed");
                }
            }
            else
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Infos.AppConfiguration>.CreateErrorResponse(message: "App configuration doesn't exists");
            }
            // The commit is reached only when the entity existed and the save did not return
            // Error.
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();
            // Success returns no configuration object, only the message.
            return ActionResponse<Infos.AppConfiguration>.CreateSuccessResponse("Appconfiguration Status Updated successfully", null);
        }
        //Delete
        [ActionMethod(ApiName = "delete appconfiguration", Description = "delete appconfiguration by appconfigurationid", UniqueName = "ellano_navigation_apps_deleteappconfiguration", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "delete", ParamName1 = "id")]
        public async Task<ActionResponse<Infos.AppConfiguration>> DeleteAppConfigurationAsync(ActionRequest request, long AppConfigurationId)
        {
            // Deletes in two steps in one transaction: the form-role rows first, then the
            // configuration itself. A failure at either step returns before the commit.
            using var requestTrans = await request.BeginTransactionAsync();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The form-roles rows are deleted by table name, matched on the appconfigurationid
            // column, rather than through an entity type.
            EntityOptions entityoptions = new EntityOptions
            {
                TableName = "ellanoforms_formroles",
                PkColumn = "appconfigurationid",
                Id = AppConfigurationId
            };
            ActionResponse resp = await BaseManager._repository.DeleteAsync(request, entityoptions);
            if (resp.Status == ResponseStatus.Error)
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Infos.AppConfiguration>.CreateErrorResponse(message: "Form Role Deletion Failed");
            }
            // The configuration row is removed only after the role rows keyed to its id are gone,
            // so no role rows are left pointing at a deleted configuration.
            resp = await BaseManager._repository.DeleteAsync<AppConfigurationEntity>(request, AppConfigurationId);
            if (resp.Status == ResponseStatus.Error)
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Infos.AppConfiguration>.CreateErrorResponse(message: "App configuration deletion failed");
            }
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();
            return ActionResponse<Infos.AppConfiguration>.CreateSuccessResponse("Appconfiguration Deleted successfully", null);
        }

        /// <summary>
        /// ANDs the installed-app and dependent-type conditions onto any filter the request already
        /// holds, then lists the matching rows.
        /// </summary>
        public async Task<SelectResponse<List<Infos.AppDependent>>> GetAppDependentbydependentAsync(SelectRequest request, long InstalledAppId, int dependentytype)
        {
            Ellano.Data.Expressions.Exp exp = request.Filter();
            exp &= Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.DependentType.ToString(), dependentytype);
            // The combined expression is stored back on the request, so the caller's SelectRequest
            // keeps these conditions afterwards.
            request.Filter(exp);
            return await GetListAsync<Infos.AppDependent>(request);
        }

        /// <summary>
        /// Lists dependents of one installed app whose DependentType is 1 or 6.
        /// </summary>
        public async Task<SelectResponse<List<Infos.AppDependent>>> GetAppDependentsbydependenttypeAsync(SelectRequest request, long InstalledAppId)
        {
            Ellano.Data.Expressions.Exp exp = request.Filter();
            exp &= Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.InstalledAppId.ToString(), InstalledAppId);
            // With an existing filter F and InstalledAppId 5, the request ends with F AND
            // InstalledAppId = 5 AND (DependentType = 1 OR DependentType = 6).
            exp &= Ellano.Data.Expressions.Exp.Or(Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.DependentType.ToString(), 1),
            Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.DependentType.ToString(), 6));
            request.Filter(exp);
            return await GetListAsync<Infos.AppDependent>(request);
        }

        /// <summary>
        /// Lists every dependent row of the installed app, with its condition ANDed onto the
        /// existing filter.
        /// </summary>
        public async Task<SelectResponse<List<Infos.AppDependent>>> GetDependentAppsAsync(SelectRequest request, long InstalledAppId)
        {
            Ellano.Data.Expressions.Exp exp = request.Filter();
            exp &= Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(exp);
            return await GetListAsync<Infos.AppDependent>(request);
        }

        /// <summary>
        /// Finds one dependent record for an installed app and dependent id; SaveAppDependentAsync
        /// uses it to tell an insert from an update.
        /// </summary>
        public async Task<SelectResponse<Infos.AppDependent>> GetAppDependentAsync(SelectRequest request, long InstalledAppId, long DependentId)
        {
            // The installed-app condition is applied only when the request has no filter yet; the
            // DependentId condition is passed to Filter on every call.
            if (request.Filter() == Ellano.Data.Expressions.Exp.Empty)
            {
                request.Filter(Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.InstalledAppId.ToString(), InstalledAppId));
            }
            request.Filter(Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.DependentId.ToString(), DependentId));
            return await GetSingleAsync<Infos.AppDependent>(request);
        }

        // with IdValue
        [SelectMethod(ApiName = "Get Dependent Apps", AppName = "platform",
        Description = "To Get Dependent Apps", UniqueName = "ellano_navigation_apps_dependent",
        MethodName = "getdependentapps", ModuleName = "apps",
         PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<List<Infos.AppDependent>>> GetAppDependentAsync(SelectRequest request, long InstalledAppId)
        {
            // When the caller already set a filter, InstalledAppId is not used at all and the
            // caller's filter runs as it is.
            if (request.Filter() == Ellano.Data.Expressions.Exp.Empty)
            {
                request.Filter(Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.InstalledAppId.ToString(), InstalledAppId));
            }
            return await GetListAsync<Infos.AppDependent>(request);

        }

        [SelectMethod(ApiName = "Get Dependent Apps by dependentid", AppName = "platform",
        Description = "To Get Dependent Apps dependentid", UniqueName = "ellano_navigation_apps_dependentbydependentid",
        MethodName = "getdependentappsbydependentid", ModuleName = "apps",
         PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<List<Infos.AppDependent>>> GetAppsbyDependentidAsync(SelectRequest request, long dependentid)
        {
            // Uses the same rule: dependentid becomes the filter only when the request carries
            // none.
            if (request.Filter() == Ellano.Data.Expressions.Exp.Empty)
            {
                request.Filter(Ellano.Data.Expressions.Exp.Eq(Infos.AppDependent.Property.DependentId.ToString(), dependentid));
            }
            return await GetListAsync<Infos.AppDependent>(request);

        }

        /// <summary>
        /// Inserts or updates an app dependent. An existing row with the same installed app and
        /// dependent id is updated; if there is none, a new row is written.
        /// </summary>
        public async Task<ActionResponse<List<Infos.AppDependent>>> SaveAppDependentAsync(ActionRequest request, Requests.AppDependent obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // This lookup runs before the transaction begins, and it sets a filter on srequest,
            // which is used again for the load below.
            SelectResponse<Infos.AppDependent> appdependentinfo = await GetAppDependentAsync(srequest, obj.InstalledAppId, obj.DependentId);
            // An id of 0 marks the insert case; a found row gives its AppDependentId.
            obj.AppDependentId = appdependentinfo.Result == null ? 0 : appdependentinfo.Result.AppDependentId;

            AppDependentEntity apppDependentEntity = new AppDependentEntity();

            using var requestTrans = await request.BeginTransactionAsync();

            if (obj.AppDependentId == 0)
            {
                // AppIndex is set only for new rows, so an update keeps the stored index whatever
                // obj.AppIndex holds.
                apppDependentEntity.__IsNewEntity = true;
                apppDependentEntity.AppIndex = obj.AppIndex;
            }
            else
            {
                // An existing row is loaded so the save writes over the stored entity rather than
                // a blank one.
                apppDependentEntity = await BaseManager._repository.GetAsync<AppDependentEntity>(srequest, obj.AppDependentId);
            }
            // The id, installed app, dependent id and type are written in both cases; a new entity
            // gets __Id 0.
            apppDependentEntity.__Id = obj.AppDependentId;
            apppDependentEntity.InstalledAppId = obj.InstalledAppId;
            apppDependentEntity.DependentId = obj.DependentId;
            apppDependentEntity.DependentType = obj.DependentType;
            ActionResponse<AppDependentEntity> result = await BaseManager._repository.SaveAsync<AppDependentEntity>(request, apppDependentEntity);
            // Any status other than Success is treated as a failure, with a rollback when the
            // transaction is local.
            if (result.Status == ResponseStatus.Success)
            {
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // Success returns a null list, only the message.
                return ActionResponse<List<Infos.AppDependent>>
                    .CreateSuccessResponse("AppDependent  Save Successfuly", null);
            }
            else
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<List<Infos.AppDependent>>.CreateErrorResponse("417", "AppDependent Save failed");
            }
        }

        /// <summary>
        /// Deletes one dependent row by its own AppDependentId inside a request transaction.
        /// </summary>
        public async Task<ActionResponse<Infos.AppDependent>> DeleteAppDependentAsync(ActionRequest request, long AppDependentId)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            ActionResponse resp = await BaseManager._repository.DeleteAsync<AppDependentEntity>(request, AppDependentId);
            // An Error status rolls back a local transaction; anything else commits when this call
            // opened the transaction.
            if (resp.Status == ResponseStatus.Error)
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Infos.AppDependent>.CreateErrorResponse(message: "AppDependent deletion failed");
            }
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();
            return ActionResponse<Infos.AppDependent>.CreateSuccessResponse("AppDependent Deleted Successfully", null);
        }

        // App Group
        [SelectMethod(ApiName = "Get app group by Group name", AppName = "platform",
        Description = "groupname is required", UniqueName = "ellano_platform_appgroups_getbyname",
        MethodName = "appgroups", ModuleName = "apps",
        PackageName = "ellano", ParamName1 = "groupname")]
        public async Task<SelectResponse<AppGroup>> GetAppGroupAsync(SelectRequest request, string AppGroupName)
        {
            // Sets an equality filter on the group name and expects a single matching group.
            request.Filter(Ellano.Data.Expressions.Exp.Eq(AppGroup.Property.AppGroupName.ToString(), AppGroupName));
            return await GetSingleAsync<AppGroup>(request);
        }

        [SelectMethod(ApiName = "Get App Groups by userid", AppName = "platform",
        Description = "userid is required", UniqueName = "ellano_platform_apps_getappgroupsbyuserid",
        MethodName = "appgroups", ModuleName = "apps",
        PackageName = "ellano", ParamName1 = "userid")]
        public async Task<SelectResponse<List<AppGroup>>> GetAppGroupsByUserIdAsync(SelectRequest request, long UserId)
        {
            // Admins get every app group; everyone else gets only groups whose UserId equals the
            // UserId argument, not the caller's identity.
            if (request.Identity.IsAdmin == false)
            {
                request.Filter(Ellano.Data.Expressions.Exp.Eq(AppGroup.Property.UserId.ToString(), UserId));
            }
            return await GetListAsync<AppGroup>(request);
        }

    }
}
