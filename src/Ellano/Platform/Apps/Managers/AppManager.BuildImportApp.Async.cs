/*
 * Imports one app package into the platform inside a transaction, either as an install or update
 * of that app or, when IsDuplicate is set, as a copy under freshly generated ids. It resolves or
 * creates the developer organisation, module type and module, then saves the installed-app row.
 * Everything after that is keyed to the saved row's InstalledAppId, UniqueId and VersionGuid:
 * permissions and role settings, configurations, doctypes, forms and form roles, the report,
 * series, stages, versions, data APIs, doc property action providers and integrations. Most error
 * returns roll back first when the transaction began here. Softer problems are gathered and
 * returned as a Warning after commit. One SelectRequest is shared by the lookups, and its filter
 * is rewritten between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DevOrgs.Infos;
using Ellano.Platform.DevOrgs.Requests;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Requests;
using Ellano.Platform.Series.Infos;
using Ellano.Platform.Series.Requests;
using FilterRole = Ellano.Platform.Analytics.Requests.FilterRole;
using File = Ellano.Core.Helpers.Files.Requests.File;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : IAppManager
    {
        /// <summary>
        /// IsDuplicate switches the whole import into clone mode. The app is saved with
        /// InstalledAppId 0 and DuplicateId pointing at the existing install, and permissions,
        /// configurations, forms and the report get new GUID-based names. Doctypes, data APIs, doc
        /// property action providers and integrations are skipped. The package object is changed in
        /// place along the way: system names, form ids and report fields are rewritten. The string
        /// result is either a success sentence or the joined list of collected errors.
        /// </summary>
        public async Task<ActionResponse<string>> BuildImportAppAsync(ActionRequest request, bool IsDuplicate, Platform.Apps.Providers.App obj)
        {
            // Non-fatal problems are appended here instead of stopping the import. After the
            // commit they are joined and returned with Warning status, so anything saved before or
            // after a collected error stays saved.
            var errormessages = new List<string>();
            var errormessage = "";
            // The transaction is disposed when the method exits. StartedLocal tells whether this
            // call opened it. Only in that case does the method roll back or commit, so when the
            // caller already holds a transaction, every error return below leaves the outcome to
            // that caller.
            using var transaction = await request.BeginTransactionAsync();
            // One role variable is reused by every role-matching loop below. Each loop resets it
            // to null before its lookup, so a match from an earlier name cannot be applied to a
            // later one.
            Ellano.Platform.Membership.Infos.Role roleInfo = null;
            var devorgInfo = obj.DevOrg;
            var moduletypeInfo = obj.ModuleTypeExport;
            var moduleInfo = obj.ModuleExport;
            var devorgRes = new SelectResponse<Ellano.Platform.DevOrgs.Infos.DevOrg>();
            var moduletypeRes = new SelectResponse<Ellano.Platform.DevOrgs.Infos.ModuleType>();
            var moduleRes = new SelectResponse<Ellano.Platform.DevOrgs.Infos.Module>();
            // selectRequest is built once from the action request and passed to every lookup. Its
            // filter is replaced or extended at several points, and each change stays in place for
            // the calls that follow until the next change.
            var selectRequest = SelectRequest.FromRequest(request);
            var filter_exp = selectRequest.Filter();
            // The role list is read once, up front. The app roles, form roles, stage roles and
            // default stage roles are all matched against it by exact RoleName. Only the
            // permission role settings look roles up one at a time.
            var roleListResponse = await _identityManager.GetRolesAsync(selectRequest);

            if (devorgInfo != null)
            {
                // The organisation is matched by name. If it is missing, it is created from the
                // package fields with DevOrgId 0. Here, as elsewhere in this method, 0 is passed
                // when no stored record was found and the found id otherwise.
                devorgRes = await _devorgManager.GetDevOrgAsync(selectRequest, devorgInfo.DevOrgName);
                if (devorgRes.Result == null)
                {
                    var devorgreq = new Ellano.Platform.DevOrgs.Requests.DevOrg
                    {
                        DevOrgName = devorgInfo.DevOrgName,
                        ShortCode = devorgInfo.ShortCode,
                        Description = devorgInfo.Description,
                        DevOrgId = 0,
                        RemoteId = devorgInfo.RemoteId,
                    };
                    var devorgsave = await _devorgManager.SaveDevOrgAsync(request, devorgreq);
                    // If the organisation save fails, the method stops before anything else is
                    // written and reports the save message with code "404".
                    if (devorgsave.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        return ActionResponse<string>.CreateErrorResponse("404",
                            $"Error while saving dev organization : - {devorgsave.Message}");
                    }

                    // The saved record is stored in the lookup response, so the module step below
                    // sees a DevOrgId whether the organisation was found or just created.
                    devorgRes.Result = devorgsave.Result;
                }
            }

            if (moduletypeInfo != null)
            {
                // The module type follows the same find-by-name-or-create pattern as the
                // organisation. A failed save ends the import in the same way.
                moduletypeRes = await _devorgManager.GetModuleTypeAsync(selectRequest,
                    moduletypeInfo.ModuleTypeName);
                if (moduletypeRes.Result == null)
                {
                    var moduletypereq = new Ellano.Platform.DevOrgs.Requests.ModuleType
                    {
                        ModuleTypeName = moduletypeInfo.ModuleTypeName,
                        Description = moduletypeInfo.Description,
                        ModuleTypeId = 0,
                        RemoteId = moduletypeInfo.RemoteId,
                    };
                    var moduletypes = await _devorgManager.SaveModuleTypeAsync(request, moduletypereq);
                    if (moduletypes.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        return ActionResponse<string>.CreateErrorResponse("404",
                            $"Error while saving module type : - {moduletypes.Message}");
                    }

                    // Copying the saved module type into moduletypeRes lets the module filter and
                    // the module request below read ModuleTypeId in both cases.
                    moduletypeRes.Result = moduletypes.Result;
                }
            }

            // The module is matched by name within the organisation and module type, so both must
            // have resolved above. When the package has a module but no organisation or module
            // type, the module is skipped.
            if (moduleInfo != null && devorgRes.Result != null && moduletypeRes.Result != null)
            {
                // The filter is rebuilt from the request's current filter and narrowed to the
                // resolved organisation and module type ids, so GetModuleAsync matches the module
                // name only within that pair. The narrowed filter stays on selectRequest for the
                // later lookups.
                filter_exp = selectRequest.Filter();
                filter_exp &= Exp.And(Exp.EqColumns("devorgid", devorgRes.Result.DevOrgId.ToString()),
                    Exp.EqColumns("moduletypeid", moduletypeRes.Result.ModuleTypeId.ToString()));
                selectRequest.Filter(filter_exp);
                moduleRes = await _devorgManager.GetModuleAsync(selectRequest, moduleInfo.ModuleName);
                if (moduleRes.Result == null)
                {
                    // A missing module is created under the resolved organisation and module type
                    // ids. Its ModuleId is later written into the installed-app request, which
                    // falls back to 0 when the module step was skipped.
                    var modulereq = new Ellano.Platform.DevOrgs.Requests.Module
                    {
                        ModuleName = moduleInfo.ModuleName,
                        ShortCode = moduleInfo.ShortCode,
                        Description = moduleInfo.Description,
                        ModuleId = 0,
                        DevOrgId = devorgRes.Result.DevOrgId,
                        ModuleTypeId = moduletypeRes.Result.ModuleTypeId,
                        RemoteId = moduleInfo.RemoteId,
                    };
                    var modules = await _devorgManager.SaveModuleAsync(request, modulereq);
                    if (modules.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        return ActionResponse<string>.CreateErrorResponse("404",
                            $"Error while saving module : - {modules.Message}");
                    }

                    moduleRes.Result = modules.Result;
                }
            }

            #region InsertIntoProgrammableApps

            // The app title without spaces is used only in clone mode, to name the copied report.
            // For example, "Sales Tracker" becomes "SalesTracker", giving a report name like
            // "SalesTracker_" followed by a GUID.
            var prefix = obj.AppTitle.Replace(" ", "");
            var uniqeId = obj.AppUniqueId.ToString();
            // The existing install with the same AppUniqueId decides the row being written. On a
            // normal import it supplies the InstalledAppId to update. On a clone it becomes the
            // DuplicateId source.
            var oldAppRes = await GetInstalledAppAsync(selectRequest, obj.AppUniqueId);
            var roleids = string.Empty;
            // The app key is fetched or created from the package key. The report is only looked up
            // here. A missing result for either becomes 0 in the installed-app request.
            var appkeyRes = await _appkeyManager.GetOrCreateAppKeyAsync(request,
                obj.AppKeyUniqueKey.ToString());
            var reportRes = await _reportManager.GetReportAsync(selectRequest,
                obj.ReportUniqueKey.ToString());
            // groupid stays 0 when the package names no group. Otherwise the group is fetched or
            // created by name.
            long groupid = 0;
            if (!string.IsNullOrEmpty(obj.GroupName))
            {
                groupid = await GetOrCreateAppGroupAsync(request, obj.GroupName);
            }

            var file = new File();
            // Image bytes are passed on only when the package has no SVG icon URL and actually
            // carries file data. In every other case an empty File object is sent with the
            // request.
            if (string.IsNullOrEmpty(obj.SvgIconUrl) && obj.AppImageFileData != null &&
                obj.AppImageFileData.FileData != null)
            {
                file.FileData = obj.AppImageFileData.FileData;
                file.FileName = obj.AppImageFileData.FileName;
                file.FileType = obj.AppImageFileData.FileType;
            }

            // The role names become a pipe-separated id string. "All" contributes 0, and a name
            // missing from the role list is dropped without an error. For example, ["All",
            // "Manager", "Ghost"] with Manager as RoleId 7 yields "0|7|", which is trimmed to
            // "0|7". If no names are given, the string stays empty.
            if (obj.RoleNames != null && obj.RoleNames.Count > 0)
            {
                for (int i = 0; i < obj.RoleNames.Count; i++)
                {
                    roleInfo = null;
                    if (obj.RoleNames[i] == "All")
                    {
                        roleids = roleids + "0|";
                    }
                    else
                    {
                        if (roleListResponse.Result != null && roleListResponse.Result.Count > 0 &&
                            roleListResponse.Result.Any(e => e.RoleName == obj.RoleNames[i]))
                        {
                            roleInfo = roleListResponse.Result.Where(e => e.RoleName == obj.RoleNames[i])
                                .FirstOrDefault();
                        }

                        if (roleInfo != null)
                        {
                            roleids = roleids + roleInfo.RoleId + "|";
                        }
                    }
                }

                // The trailing separator added after the last id is removed here.
                roleids = roleids.TrimEnd('|');
            }

            // On a normal import, InstalledAppId is the package's own id when nonzero, otherwise
            // the existing install's id, otherwise 0. On a clone it is always 0, and DuplicateId
            // carries the existing install's id, or 0 if none exists. In clone mode a non-empty
            // DisplayText or ReverseText is replaced with the app title, while empty values stay
            // empty in both modes.
            var installeappreq = new Ellano.Platform.Apps.Requests.InstalledApp
            {
                AppTitle = obj.AppTitle,
                AppColor = obj.AppColor,
                AppIndex = obj.AppIndex,
                AppKeyId = appkeyRes.Result != null
                    ? appkeyRes.Result.AppKeyId
                    : 0,
                ParentAppId = obj.ParentAppId,
                ReportId = reportRes.Result != null
                    ? reportRes.Result.ReportId
                    : 0,
                DevOrgName = obj.CompanyName,
                DefaultWidgetParameters = obj.DefaultWidgetParameters,
                DefaultWidgetTemplateText = obj.DefaultWidgetTemplateText,
                Description = obj.Description,
                IsDynamic = obj.IsDynamic,
                IconName = obj.IconName,
                ModuleId = moduleRes.Result != null
                    ? moduleRes.Result.ModuleId
                    : 0,
                ModuleTypeName = obj.ModuleType,
                StatusId = obj.StatusId,
                EnableStage = obj.EnableStage,
                TemplateText = obj.TemplateText,
                UniqueId = uniqeId,
                HeaderText = obj.HeaderText,
                InstalledAppId = !IsDuplicate
                    ? obj.InstalledAppId == 0
                        ? oldAppRes.Result != null
                            ? oldAppRes.Result.InstalledAppId
                            : 0
                        : obj.InstalledAppId
                    : 0,
                IsDuplicate = IsDuplicate,
                DuplicateId = IsDuplicate
                    ? (oldAppRes.Result != null ? oldAppRes.Result.InstalledAppId : 0)
                    : 0,
                AppGroupId = groupid,
                ImageUrl = obj.ImageUrl,
                SvgIconUrl = obj.SvgIconUrl,
                FileData = file,
                DisplayText = string.IsNullOrEmpty(obj.DisplayText)
                    ? string.Empty
                    : (!IsDuplicate ? obj.DisplayText : obj.AppTitle),
                ReverseText = string.IsNullOrEmpty(obj.ReverseText)
                    ? string.Empty
                    : (!IsDuplicate ? obj.ReverseText : obj.AppTitle),
                RoleIds = roleids,
                RemoteId = obj.RemoteId,
                IsSystemLock = obj.IsSystemLock,
                EnableSeriesExport = obj.EnableSeriesEXport,
                EnablePermissionsExport = obj.EnablePermissionsExport,
                AppTypeId = obj.AppTypeId,
                EnableBackwardStage = obj.EnableBackwardStage
            };

            // Every later step depends on this save, because its result supplies InstalledAppId,
            // UniqueId, VersionGuid and AppTitle.
            var installeappRes = await SaveInstalledAppAsync(request, installeappreq);
            // oldAppRes now holds the saved app, so the later error messages that read its
            // AppTitle use the record just written.
            oldAppRes.Result = installeappRes.Result;
            // insertedAppId is not assigned again. It serves only as the 0 fallback for ReportId
            // in the update after the report import.
            var insertedAppId = (long)0;
            // A failed app save returns code "1" with the save message and nothing of the package
            // is kept when the transaction is local.
            if (installeappRes.Status == ResponseStatus.Error)
            {
                if (transaction.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }

                return new ActionResponse<string>
                {
                    Code = "1",
                    Message = installeappRes.Message,
                    Status = ResponseStatus.Error,
                };
            }

            #endregion

            var apppermissions = obj.AppPermissions;
            // The permissions already stored for this app are loaded once. Each packaged
            // permission is matched against them by its packaged static key, and a match supplies
            // the AppPermissionId to reuse.
            var versionres = await GetAppPermissionsAsync(selectRequest,
                installeappRes.Result.InstalledAppId);
            // Permissions and their role settings are written only for a new import or a clone, so
            // re-importing an existing app leaves its stored permissions unchanged.
            if (obj.IsNewImport || IsDuplicate)
            {
                Ellano.Platform.Apps.Infos.AppPermission sysapppermission = null;
                var prefix1 = "";
                for (int k = 0; k < apppermissions.Count; k++)
                {
                    var apppermission = apppermissions[k];
                    sysapppermission = null;
                    // On a normal import the stored system name is the packaged static key.
                    var settingname = apppermission.SystemName.StaticKey;
                    var approlesettings = obj.AppRoleSettings
                        .Where(e => e.SettingName == apppermission.SettingName).ToList();
                    if (IsDuplicate)
                    {
                        // On a clone, each permission gets a new system name: the setting name
                        // without spaces, plus "_RoleSetting_", plus a GUID. For example, "Can
                        // Edit" becomes "CanEdit_RoleSetting_" followed by a GUID. If the app's
                        // default permission used the old key, obj.SystemName is moved to the new
                        // name, so the default-permission lookup after the report import finds the
                        // copy.
                        prefix1 = apppermission.SettingName.Replace(" ", "");
                        settingname = prefix1 + "_RoleSetting_" + Guid.NewGuid().ToString();
                        if (obj.SystemName == apppermission.SystemName.StaticKey)
                        {
                            obj.SystemName = settingname;
                        }

                        #region configurationduplicateprocess

                        // The Select assigns as it runs, and ToList forces it. Every app
                        // configuration with this setting name and the old system name is
                        // rewritten in the package to the new system name, so the configuration
                        // import later resolves its permission by the cloned name.
                        if (obj.AppConfigurations.Count > 0 && obj.AppConfigurations.Exists(m =>
                                m.SettingName == apppermission.SettingName))
                        {
                            var configurationRolenames = obj.AppConfigurations
                                .Where(m => m.SettingName == apppermission.SettingName && m.SystemName ==
                                    apppermission.SystemName.StaticKey)
                                .Select(m => m.SystemName = settingname).ToList();
                        }

                        // Widget configurations inside every portlet get the same in-place rename,
                        // one widget at a time, so the cloned widgets point at the cloned
                        // permission as well.
                        if (obj.Portlets.Count > 0)
                        {
                            var hasconfigrolename = false;
                            for (int z = 0; z < obj.Portlets.Count; z++)
                            {
                                for (int l = 0; l < obj.Portlets[z].Widgets.Count; l++)
                                {
                                    hasconfigrolename =
                                        obj.Portlets[z].Widgets[l].WidgetConfigurations.Count > 0 &&
                                        obj.Portlets[z].Widgets[l].WidgetConfigurations.Exists(m =>
                                            m.SettingName == apppermission.SettingName);
                                    if (hasconfigrolename)
                                    {
                                        var configrolenames = obj.Portlets[z].Widgets[l].WidgetConfigurations
                                            .Where(m => m.SettingName == apppermission.SettingName &&
                                                        m.SystemName == apppermission.SystemName.StaticKey)
                                            .Select(m => m.SystemName = settingname).ToList();
                                    }
                                }
                            }
                        }

                        // In clone mode, the only role settings kept for this permission are those
                        // whose SettingName equals both the permission's setting name and its
                        // static key. Their SettingName is replaced with the new system name, and
                        // the other role settings of this permission are not saved.
                        approlesettings = approlesettings
                            .Where(e => e.SettingName == apppermission.SettingName && e.SettingName ==
                                apppermission.SystemName.StaticKey)
                            .Select(e =>
                            {
                                e.SettingName = settingname;
                                return e;
                            }).ToList();

                        #endregion
                    }

                    // The stored permission is matched by the packaged static key, even in clone
                    // mode where the saved system name is the new one.
                    var hasapppermissions = versionres.Result.Count > 0 && versionres.Result.Exists(e =>
                        e.SystemName == apppermission.SystemName.StaticKey);
                    if (hasapppermissions)
                    {
                        sysapppermission = versionres.Result.Where(e =>
                            e.SystemName == apppermission.SystemName.StaticKey).FirstOrDefault();
                    }

                    // A PermissionLevelId of 0 falls back to SettingType.Permission, and a null
                    // description is stored as an empty string.
                    var apppermissionreq = new Ellano.Platform.Apps.Requests.AppPermission
                    {
                        SettingName = apppermission.SettingName,
                        PermissionLevelId = apppermission.PermissionLevelId != 0
                            ? (SettingType)apppermission.PermissionLevelId
                            : SettingType.Permission,
                        SystemName = settingname,
                        Description = apppermission.Description ?? "",
                        ApplicableValues = apppermission.ApplicableValues,
                        InstalledAppId = installeappRes.Result.InstalledAppId,
                        AppPermissionId = (sysapppermission != null ? sysapppermission.AppPermissionId : 0),
                        IsFromImport = true,
                    };
                    // The save status is not checked here. If the save returns no result, the role
                    // settings below are written with AppPermissionId 0.
                    var systemapppermission = await SaveAppPermissionAsync(request, apppermissionreq);
                    sysapppermission = systemapppermission.Result;
                    // Each role setting's role is fetched by name, and only a found role with
                    // StatusId 1 gets a setting. RefGuid and RefId tie the setting to the saved
                    // app's VersionGuid and InstalledAppId. A failed save is collected and the
                    // loop moves on.
                    for (int j = 0; j < approlesettings.Count; j++)
                    {
                        var rolesettingobj = approlesettings[j];
                        var approleres = await _identityManager.GetRoleAsync(selectRequest,
                            rolesettingobj.RoleName);
                        if (approleres.Result != null && approleres.Result.StatusId == 1)
                        {
                            var approlesettingsreq = new Ellano.Platform.Membership.Requests.AppRoleSetting
                            {
                                SettingName = rolesettingobj.SettingName,
                                SettingValue = rolesettingobj.SettingValue,
                                RoleId = approleres.Result.RoleId,
                                AppPermissionId = systemapppermission.Result != null
                                    ? systemapppermission.Result.AppPermissionId
                                    : 0,
                                RefGuid = installeappRes.Result != null
                                    ? installeappRes.Result.VersionGuid
                                    : "",
                                RefId = installeappRes.Result != null
                                    ? installeappRes.Result.InstalledAppId
                                    : 0,
                                RemoteId = rolesettingobj.RemoteId,
                            };
                            var approlesettingRes = await _identityManager.SaveAppRoleSettingAsync(request,
                                approlesettingsreq);
                            if (approlesettingRes.Status == ResponseStatus.Error)
                            {
                                errormessages.Add(
                                    "Error while saving approlesetting value for apppermission : - " +
                                    apppermissionreq.SettingName + " and role - " +
                                    approleres.Result.RoleName);
                            }
                        }
                    }
                }
            }

            #region FormconfigImportProcess

            // Configurations are imported in both modes. The stored configurations of the saved
            // app are loaded once, and a packaged configuration is matched to them by unique id to
            // decide between reuse and a new record.
            var configurations = obj.AppConfigurations;
            var refconfigurations = new List<FormRoleExport>();
            var oldconfigResponse = await GetAppConfigurationsByAppIdAsync(selectRequest,
                installeappRes.Result.InstalledAppId);
            var oldconfiguration = oldconfigResponse.Result;
            Ellano.Platform.Apps.Infos.AppConfiguration existingconfig = null;
            for (int i = 0; i < configurations.Count; i++)
            {
                var configreq = configurations[i];
                existingconfig = null;
                var configUniqueId = configreq.UniqueKey.ToString();
                // On a clone, the unique id becomes the setting name without spaces, plus
                // "_AppConfiguration_", plus a GUID, in place of the packaged key.
                if (IsDuplicate)
                {
                    configUniqueId = configreq.SettingName.Replace(" ", "") + "_AppConfiguration_" +
                                     Guid.NewGuid().ToString();
                }

                var appconfigreq = new Ellano.Platform.Apps.Requests.AppConfiguration
                {
                    SettingName = configreq.SettingName,
                    SettingUrl = configreq.SettingUrl,
                    SettingUrlType = configreq.SettingUrlType,
                    Ungrouped = configreq.Ungrouped,
                    Icon = configreq.Icon,
                    IsDefault = configreq.IsDefault,
                    PropertyIndex = configreq.PropertyIndex,
                    Permission = configreq.Permission,
                    FormPrimaryColumn = configreq.FormPrimaryColumn,
                    JsFunction = configreq.JsFunction,
                    UniqueId = configUniqueId,
                    AppConfigType = configreq.AppConfigType,
                    SettingDesignHtml = configreq.SettingDesignHtml,
                    InstalledAppGuid = installeappRes.Result.VersionGuid,
                    InstalledAppId = installeappRes.Result.InstalledAppId,
                    Description = configreq.Description ?? "",
                    RemoteId = configreq.RemoteId,
                    FormSize = configreq.FormSize,
                    ExcludeFromLock = configreq.ExcludeFromLock,
                    StatusId = configreq.StatusId,
                    LinkProcName = configreq.LinkProcName,
                    IsFromImport = true,
                    GroupName = configreq.GroupName,
                };
                // The configuration's permission is resolved by its SystemName, which clone mode
                // has already renamed. Without a permission the configuration is not saved at all,
                // and its form roles are never queued.
                var approlepermissionResponse = await GetAppPermissionBySystemNameAsync(selectRequest,
                    configreq.SystemName);
                if (approlepermissionResponse.Result != null)
                {
                    appconfigreq.AppPermissionId = approlepermissionResponse.Result.AppPermissionId;
                }
                else
                {
                    errormessages.Add("Error for " + configreq.SettingName + " AppConfiguration : in " +
                                      installeappRes.Result.AppTitle + " : " +
                                      configreq.SystemName + "Rolesetting info doesn't exist ");
                    continue;
                }

                var hasconfigid = oldconfiguration.Count > 0 &&
                                  oldconfiguration.Exists(e => e.UniqueId == configUniqueId);
                if (hasconfigid)
                {
                    existingconfig = oldconfiguration
                        .Where(e => e.UniqueId == configUniqueId)
                        .FirstOrDefault();
                }

                // A configuration whose unique id is already stored for this app is saved over
                // that record. Otherwise it is saved with id 0.
                appconfigreq.AppConfigurationId = existingconfig != null
                    ? existingconfig.AppConfigurationId
                    : 0;
                var configres = await SaveAppConfigurationAsync(request, appconfigreq);
                if (configres.Status == ResponseStatus.Error)
                {
                    errormessages.Add("Error for " + configreq.SettingName + " AppConfiguration : in " +
                                      installeappRes.Result.AppTitle + " : " + configres.Message);
                }
                else
                {
                    // Only a successfully saved form-type configuration with form roles queues
                    // them in refconfigurations. They are processed after the forms exist, because
                    // a form role needs the imported form's id.
                    if (configreq.SettingUrlType == SettingUrlType.Form && configreq.FormRoles.Count > 0)
                    {
                        if (IsDuplicate) //to get the duplicate form assigned to the duplicated rolesetting properties
                        {
                            // The Select assigns as it runs, giving each queued form role a
                            // placeholder duplicate form id: its form id plus a GUID. The forms
                            // loop below overwrites it for every form present in the package.
                            var uniquelistform = configreq.FormRoles.Select(r =>
                                    r.DuplicateFormUniqueid = r.FormUniqueId + Guid.NewGuid().ToString())
                                .ToList();
                        }

                        refconfigurations.AddRange(configreq.FormRoles);
                    }
                }
            }

            #endregion

            #region Doctype import

            // Doctypes are imported only on a normal import, in ascending index order. The first
            // failed doctype ends the whole import, naming its table in the error.
            if (!IsDuplicate)
            {
                var doctypes = obj.AppDoctypes;
                doctypes = doctypes.OrderBy(p => p.index).ToList();
                foreach (var doctype in doctypes)
                {
                    var doctyperes = await _docTypeManager.ImportTableDateAsync(request,
                        installeappRes.Result.InstalledAppId, IsDuplicate, doctype);
                    if (doctyperes.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        return ActionResponse<string>.CreateErrorResponse("404",
                            doctyperes.Message + " - at doctype import for -" + doctype.TableName + " ");
                    }
                }
            }

            #endregion

            var forms = obj.Form;
            if (IsDuplicate)
            {
                // On a clone, each form gets a duplicate unique id: its name without spaces plus a
                // GUID, assigned in place through the forced Select. The old-to-new id pairs are
                // then stored on FormManager.AppFormUniqueIdList before any form is imported
                // below.
                FormManager.AppFormUniqueIdList = new List<FormRoleExport>();
                forms.Select(s => s.DuplicateFormUniqueId = s.FormName.Replace(" ", "") + Guid.NewGuid().ToString())
                    .ToList();
                FormManager.AppFormUniqueIdList = forms.Select(s => new FormRoleExport
                {
                    FormUniqueId = s.FormUniqueId,
                    DuplicateFormUniqueid = s.DuplicateFormUniqueId,
                }).ToList();
            }

            foreach (var form in forms)
            {
                var formreq = form;
                var duplicateformuniqueId = formreq.FormUniqueId;
                // In clone mode the form is rebound to the new app. Queued form roles that point
                // at this form take its duplicate id, and the form's own unique id is replaced
                // with that duplicate id. The package object is changed in place, so these values
                // are what ImportFormAsync receives.
                if (IsDuplicate)
                {
                    formreq.FormAppUniqueId = installeappRes.Result.UniqueId;
                    duplicateformuniqueId = formreq.DuplicateFormUniqueId;
                    if (refconfigurations.Count > 0 && refconfigurations.Exists(x =>
                            x.FormUniqueId == formreq.FormUniqueId))
                    {
                        refconfigurations
                            .Where(x => x.FormUniqueId == formreq.FormUniqueId)
                            .Select(x =>
                            {
                                x.DuplicateFormUniqueid = duplicateformuniqueId;
                                return x;
                            }).ToList();
                    }

                    formreq.FormUniqueId = duplicateformuniqueId;
                    formreq.OldAppUniqueId = obj.OldAppUniqueId;
                }

                // Any failed form import ends the whole import and returns code "1" with the form
                // manager's message.
                var formres = await _formManager.ImportFormAsync(request, formreq, false, IsDuplicate);
                if (formres.Status == ResponseStatus.Error)
                {
                    if (transaction.StartedLocal)
                    {
                        await request.RollbackTransactionAsync();
                    }

                    return ActionResponse<string>.CreateErrorResponse("1", formres.Message);
                }
            }

            // Queued form roles without a form unique id are dropped. The app's configurations are
            // then read again, so those inserted above now carry their AppConfigurationId.
            refconfigurations = refconfigurations
                .Where(x => !string.IsNullOrEmpty(x.FormUniqueId)).ToList();
            var appconfigurationRes = await GetAppConfigurationsByAppIdAsync(selectRequest,
                installeappRes.Result.InstalledAppId);
            var appconfiguration = appconfigurationRes.Result;
            for (int i = 0; i < refconfigurations.Count; i++)
            {
                var config = refconfigurations[i];
                existingconfig = null;
                var reqFormUniqueId = config.FormUniqueId;
                // A queued role uses its duplicate form id only when it is flagged as a duplicate
                // form during a clone. Otherwise the packaged form id is looked up.
                if (IsDuplicate && refconfigurations[i].IsDuplicateForm)
                {
                    reqFormUniqueId = refconfigurations[i].DuplicateFormUniqueid;
                }

                var configUniqueid = config.AppConfigurationUniqueId.ToString();
                var newformRes = await _formManager.GetFormAsync(selectRequest, reqFormUniqueId);
                var hasappconfig = appconfiguration.Count > 0 &&
                                   appconfiguration.Exists(y =>
                                       y.UniqueId == configUniqueid);
                if (hasappconfig)
                {
                    existingconfig = appconfiguration.Where(y => y.UniqueId == configUniqueid)
                        .FirstOrDefault();
                }

                // A form role needs a stored configuration with a real id. When the
                // configuration's unique id is not found, or its id is 0, the role is recorded as
                // an error and skipped.
                if (existingconfig == null || existingconfig.AppConfigurationId == 0)
                {
                    errormessages.Add("Error  in " + oldAppRes.Result.AppTitle + " : " + configUniqueid +
                                      " - config info doesn't exists while saving form role for " +
                                      reqFormUniqueId + " - form");
                    continue;
                }

                long roleids1 = 0;

                // The role name "All" maps to role id 0. Any other name must exist in the role
                // list with StatusId 1, or the form role is recorded as an error and skipped.
                if (refconfigurations[i].RoleName == "All")
                {
                    roleids1 = 0;
                }
                else
                {
                    roleInfo = null;
                    if (roleListResponse.Result.Count > 0 &&
                        roleListResponse.Result.Exists(x => x.RoleName == refconfigurations[i].RoleName))
                    {
                        roleInfo = roleListResponse.Result
                            .Where(x => x.RoleName == refconfigurations[i].RoleName).FirstOrDefault();
                    }

                    if (roleInfo == null || (roleInfo != null && roleInfo.StatusId != 1))
                    {
                        errormessages.Add("Error while saving form role for " +
                                          existingconfig.SettingName +
                                          " - configuration and for " + refconfigurations[i].FormUniqueId +
                                          " - form in " + oldAppRes.Result.AppTitle + " : " +
                                          refconfigurations[i].RoleName +
                                          "doesn't exists or role is inactive, so skipping the form role");
                        continue;
                    }

                    roleids1 = roleInfo.RoleId;
                }

                var formId = newformRes.Result != null ? newformRes.Result.FormId : 0;
                // RefUniqueId is empty when the form was found. It holds the packaged form id only
                // when the form was not found.
                var formuniqueid = newformRes.Result != null ? "" : refconfigurations[i].FormUniqueId;
                filter_exp = selectRequest.Filter();
                // The filter is replaced outright rather than extended. It matches the
                // configuration and role pair, so an existing form role for that pair is updated
                // instead of duplicated. The filter stays on selectRequest afterwards.
                filter_exp = Exp.Eq(Ellano.Platform.Forms.Infos.FormRole.Property.AppConfigurationId.ToString(), existingconfig.AppConfigurationId) &
                             Exp.Eq(Ellano.Platform.Forms.Infos.FormRole.Property.RoleId.ToString(), roleids1);
                selectRequest.Filter(filter_exp);
                var res = await _formManager.GetFormRoleAsync(selectRequest);
                // The existing form role is fetched before this check, but when no form was found,
                // nothing is saved and only an error is collected.
                if (formId == 0)
                {
                    errormessages.Add("Error while saving form role for " + existingconfig.SettingName +
                                      " - configuration  in " + oldAppRes.Result.AppTitle + " : " +
                                      refconfigurations[i].FormUniqueId + "doesn't exists ");
                    continue;
                }

                var dictFormRole = new Ellano.Platform.Forms.Requests.FormRole
                {
                    AppConfigurationId = existingconfig.AppConfigurationId,
                    FormId = formId,
                    RoleId = roleids1,
                    FormRoleId = res.Result != null ? res.Result.FormRoleId : 0,
                    RefUniqueId = formuniqueid,
                    StatusId = 1,
                };
                var dictFormResonse = await _formManager.SaveFormRoleAsync(request, dictFormRole);
                if (dictFormResonse.Status == ResponseStatus.Error)
                {
                    errormessages.Add("Error while saving form role for " + existingconfig.SettingName +
                                      " - configuration and " + refconfigurations[i].RoleName + " in " +
                                      oldAppRes.Result.AppTitle + " : " + dictFormResonse.Message);
                }
            }

            #region "Report Import"

            // The package must carry a report. Without one, the import stops with a "404" error,
            // and everything saved above is undone when the transaction is local.
            var reportitem = obj.Report ?? null;
            if (reportitem == null)
            {
                if (transaction.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }

                return ActionResponse<string>.CreateErrorResponse("404",
                    "Report is not selected to the main list : - for " + obj.AppTitle + " app ");
            }

            // On a clone, the report is renamed to the space-free title plus "_" plus a GUID. Its
            // display name becomes the space-free title, it is bound to the new app's unique id,
            // and it gets a unique id built from a fixed prefix and the title. For "Sales
            // Tracker", the display name is "SalesTracker".
            obj.Report.ReportName = IsDuplicate ? prefix + "_" + Guid.NewGuid() : obj.Report.ReportName;
            obj.Report.DisplayName = IsDuplicate ? prefix : obj.Report.DisplayName;
            obj.Report.AppUniqueId = IsDuplicate ? installeappRes.Result.UniqueId : obj.AppUniqueId;
            obj.Report.UniqueId = IsDuplicate
                ? "Galmelio_Platform_Analytics_Reports_" + prefix
                : obj.Report.UniqueId;
            var reportResponse =
                await _reportManager.ImportReportAsync(request, obj.Report, IsDuplicate);
            // Any status other than Ok, not only Error, stops the import here.
            if (reportResponse.Status != ResponseStatus.Ok)
            {
                if (transaction.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }

                return ActionResponse<string>.CreateErrorResponse("1",
                    reportResponse.Message + " - while importing - " + obj.Report.ReportName +
                    "  report");
            }

            var doctyperes1 = new SelectResponse<Ellano.Platform.Forms.Infos.DocType>();
            var doctypepropertyres = new SelectResponse<Ellano.Platform.Forms.Infos.DocProperty>();
            // The default doctype is looked up only when the package names one. The lock property
            // is looked up only when the app is system-locked, that doctype was found, and a lock
            // property id is given.
            if (!string.IsNullOrEmpty(obj.DocTypeUniqueId))
            {
                var doctyperes = await _docTypeManager.GetDocTypeAsync(selectRequest,
                    obj.DocTypeUniqueId);
                doctyperes1 = doctyperes;
            }

            if (obj.IsSystemLock && doctyperes1.Result != null && !string.IsNullOrEmpty(obj.LockPropertyUniqueId))
            {
                var docpropertyres = await _docTypeManager.GetDocPropertyAsync(
                    selectRequest, doctyperes1.Result.DocTypeId,
                    obj.LockPropertyUniqueId);
                doctypepropertyres = docpropertyres;
            }

            // The default permission is resolved by the app id and obj.SystemName, which clone
            // mode has already moved to the cloned permission's name.
            var approlepermissionResponse1 =
                await GetAppPermissionBySystemNameAsync(
                    selectRequest, installeappRes.Result.InstalledAppId,
                    obj.SystemName);
            var approlepermission = approlepermissionResponse1.Result;
            // The installed-app row is updated after the fact with four values that exist only
            // after the steps above: the default permission, the imported report, the default
            // doctype and the lock property. Each one falls back to 0 when missing. This ReportId
            // replaces the one written by the first save.
            var updatequery = new Update("ellano_installedapps")
                .Value(Platform.Apps.Infos.InstalledApp.Property.DefaultPermissionId.ToString(),
                    approlepermission != null
                        ? approlepermission.AppPermissionId
                        : 0)
                .Value(Platform.Apps.Infos.InstalledApp.Property.ReportId.ToString(),
                    reportResponse.Result != null
                        ? reportResponse.Result.ReportId
                        : insertedAppId)
                .Value(Platform.Apps.Infos.InstalledApp.Property.DefaultDocTypeId.ToString(),
                    doctyperes1.Result != null
                        ? doctyperes1.Result.DocTypeId
                        : 0)
                .Value(Platform.Apps.Infos.InstalledApp.Property.LockAppliedOn.ToString(),
                    doctypepropertyres.Result != null
                        ? doctypepropertyres.Result.DocPropertyId
                        : 0)
                .Where(Exp.Eq(Platform.Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(),
                    installeappRes.Result.InstalledAppId));
            await BaseManager._repository.ExecuteAsync(request, updatequery);
            // For a system-locked app with a resolved doctype, the request object built for the
            // first save is reused with the doctype and lock property ids filled in. It is then
            // passed to AddingDocPropertiesAsync.
            if (obj.IsSystemLock && doctyperes1.Result != null && doctyperes1.Result.DocTypeId != 0)
            {
                installeappreq.DefaultDoctypeId = doctyperes1.Result.DocTypeId;
                installeappreq.LockAppliedOn = doctypepropertyres.Result != null
                    ? doctypepropertyres.Result.DocPropertyId
                    : 0;
                await _docTypeManager.AddingDocPropertiesAsync(request, installeappreq);
            }

            #endregion

            #region "DataObjectImport"

            // Series are created only for a new import or a clone. The app's stored series are
            // loaded so that names already present are left alone.
            if (obj.IsNewImport || IsDuplicate)
            {
                var seriesRes = await _seriesManager.GetSeriesByInstallAppIdAsync(selectRequest,
                    installeappRes.Result.InstalledAppId);
                var oldseries = seriesRes.Result;
                var oldseriesformat = new List<Ellano.Platform.Series.Infos.SeriesFormat>();
                if (seriesRes.Result != null && seriesRes.Result.Count > 0)
                {
                    var oldserids = seriesRes.Result.Select(a => a.SeriesId).ToList();
                    // The In condition on the stored series ids is ANDed onto whatever filter_exp
                    // holds at this point, which is the last filter built above.
                    filter_exp &= Exp.In(Ellano.Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), oldserids);
                    selectRequest.Filter(filter_exp);
                    var seriesformatRes =
                        await _seriesManager.GetSeriesFormatsListAsync(selectRequest);
                    oldseriesformat = seriesformatRes.Result;
                }

                // A packaged series whose name already exists for this app is skipped. Only
                // missing series are created, so the SeriesId in the create request is 0 in this
                // branch.
                foreach (var sers in obj.Series)
                {
                    Platform.Series.Infos.Series olderseriesinfo = null;
                    var hasoldseriesres = oldseries != null && oldseries.Count > 0 && oldseries.Exists(e =>
                        e.SeriesName == sers.SeriesName);
                    if (hasoldseriesres)
                    {
                        olderseriesinfo = oldseries
                            .Where(e => e.SeriesName == sers.SeriesName)
                            .FirstOrDefault();
                    }

                    if (olderseriesinfo == null)
                    {
                        var createseriesreq = new CreateSeries
                        {
                            SeriesName = sers.SeriesName,
                            Description = sers.Description,
                            AppKeyId = appkeyRes.Result.AppKeyId,
                            InstalledAppId = installeappRes.Result != null
                                ? installeappRes.Result.InstalledAppId
                                : 0,
                            SeriesId = olderseriesinfo != null ? olderseriesinfo.SeriesId : 0,
                            IsRandom = sers.IsRandom,
                            SeriesType = sers.SeriesType,
                            RemoteId = sers.RemoteId,
                            StatusId = sers.StatusId,
                            ManualNumbering = sers.IsManualNumbering,
                        };
                        // Formats get back-to-back one-year windows starting now, in UTC. The
                        // first runs from now to one year later minus a day. The next starts the
                        // day after that end and runs for another year minus a day.
                        // CreateSeriesFormat ends up holding the last format, while SeriesFormats
                        // holds all of them.
                        if (sers.SeriesFormats.Count != 0)
                        {
                            var seriesformats = sers.SeriesFormats;
                            var oldserformat = new List<CreateSeriesFormat>();
                            var fromdate = DateTime.UtcNow;
                            var todate = DateTime.UtcNow.AddYears(1).AddDays(-1);
                            foreach (var format in seriesformats)
                            {
                                var createseriesFormat = new CreateSeriesFormat
                                {
                                    SeriesFormat = format.SeriesFormatName,
                                    StartingNumber = format.StartingNumber,
                                    NumberPrefix = format.NumberPrefix,
                                    NumberSize = format.NumberSize,
                                    FromDate = fromdate,
                                    ToDate = todate,
                                    SeriesFormatId = 0,
                                    LastNumber = 0,
                                    IsToDateUndefined = format.IsToDateUndefined,
                                };
                                createseriesreq.CreateSeriesFormat = createseriesFormat;
                                oldserformat.Add(createseriesFormat);
                                fromdate = todate.AddDays(1);
                                todate = fromdate.AddYears(1).AddDays(-1);
                            }

                            createseriesreq.SeriesFormats = oldserformat;
                        }
                        else
                        {
                            // A series with no formats is not created. It is reported as an error
                            // instead.
                            errormessages.Add("Series Formats Does not exists  for " + sers.SeriesName +
                                              " Series in " + installeappRes.Result.AppTitle);
                            continue;
                        }

                        var seriesresponse =
                            await _seriesManager.CreateSeriesAsync(request, createseriesreq);
                        // A failed series creation is collected, and the next series is still
                        // processed.
                        if (seriesresponse.Status == ResponseStatus.Error)
                            errormessages.Add("Error for " + sers.SeriesName + " Series in " +
                                              installeappRes.Result.AppTitle + " - app :" +
                                              seriesresponse.Message);
                    }
                }
            }

            #endregion

            #region "StageImportProcess"

            // Stages are written only for a new import or a clone. The app's forms, stage roles
            // and stage reasons are loaded first, each with a filter that replaces the previous
            // one, so existing records can be matched in memory.
            var stages = obj.Stages;
            var stageRes = new ActionResponse<Ellano.Platform.Apps.Infos.Stage>();
            if (obj.IsNewImport || IsDuplicate)
            {
                var formrResponse = await _formManager.GetFormsByInstalledAppIdAsync(selectRequest,
                    installeappRes.Result.InstalledAppId);
                var installedforms = formrResponse.Result;
                filter_exp = Exp.Eq(Ellano.Platform.Apps.Infos.StageRole.Property.InstalledAppId.ToString(),
                    installeappRes.Result.InstalledAppId);
                selectRequest.Filter(filter_exp);
                var sr = await _stageManager.GetStageRolesAsync(selectRequest);
                var stageroles = sr.Result;
                filter_exp = Exp.Eq(Ellano.Platform.Apps.Infos.StageReason.Property.InstalledAppId.ToString(),
                    installeappRes.Result.InstalledAppId);
                selectRequest.Filter(filter_exp);
                var sreason = await _stageManager.GetStageReasonsAsync(selectRequest);
                var stagereasons = sreason.Result;
                var filters = new List<Ellano.Platform.Analytics.Infos.Filter>();
                // When the report was imported, its base filters are loaded. They are later
                // matched to stage roles by the role name stored in DefaultFilteronUser.
                if (reportResponse.Result != null)
                {
                    filter_exp = Exp.Eq(Platform.Analytics.Infos.Filter.Property.BaseFilter.ToString(), true);
                    selectRequest.Filter(filter_exp);
                    var filtersres = await _filterManager.GetFiltersByReportIdAsync(
                        selectRequest, reportResponse.Result.ReportId);
                    filters = filtersres.Result;
                }

                Ellano.Platform.Forms.Infos.Form existform = null;
                Ellano.Platform.Analytics.Infos.Filter filterinfo = null;
                Ellano.Platform.Apps.Infos.StageRole existingstagerole = null;
                Ellano.Platform.Apps.Infos.StageReason existingstagereason = null;
                foreach (var stage in stages)
                {
                    existform = null;
                    var stageinfo = new CreateStage
                    {
                        StageName = stage.StageName,
                        ShortCode = stage.ShortCode,
                        StageIndex = stage.StageIndex,
                        Description = stage.Description,
                        ColorCode = stage.ColorCode,
                        InstalledAppId = installeappRes.Result.InstalledAppId,
                        IsSystemGenerated = stage.IsSystemGenerated,
                        RefStatusId = stage.RefStatusId,
                        AppkeyUniqueId = appkeyRes.Result.UniqueId,
                        IsDefault = stage.IsDefault,
                        IsForward = stage.IsForward,
                        IsBackward = stage.IsBackward,
                        ReasonMandatory = stage.ReasonMandatory,
                        ViewAll = stage.ViewAll,
                        ChangeAll = stage.ChangeAll,
                        RefStatusName = stage.StageStatusName,
                        ReportId = reportResponse.Result != null
                            ? reportResponse.Result.ReportId
                            : 0,
                        RemoteId = stage.RemoteId,
                        OverDue = stage.OverDue,
                        SuccessPercentage = stage.SuccessPercentage,
                    };
                    // A stage that names a form first looks for it among the app's installed
                    // forms. In clone mode, FormId is set on the stage request only through the
                    // lookup by unique id below.
                    if (!string.IsNullOrEmpty(stage.FormUniqueId))
                    {
                        var hasform = installedforms.Count > 0 &&
                                      installedforms.Exists(x => x.FormUniqueId == stage.FormUniqueId);
                        if (hasform)
                        {
                            existform = installedforms.Where(y => y.FormUniqueId == stage.FormUniqueId)
                                .FirstOrDefault();
                        }

                        // On a clone, a form not yet in this app is fetched by its unique id. If
                        // that lookup also finds nothing, existform stays null and the error below
                        // is collected.
                        if (existform == null && IsDuplicate)
                        {
                            var newformres = await _formManager.GetFormAsync(selectRequest,
                                stage.FormUniqueId);
                            existform = newformres.Result;
                            if (existform != null)
                            {
                                stageinfo.FormId = existform.FormId;
                            }
                        }

                        if (existform == null)
                        {
                            errormessages.Add(" Error at form  for " + stageinfo.StageName + " - stage and for " +
                                              installeappRes.Result.AppTitle + " - app  : Form Info doesn't exists");
                        }
                    }

                    // A stage without a result is skipped with a collected error; otherwise its
                    // result is used for its roles and reasons before its status is checked at
                    // the end of the loop.
                    stageRes = await _stageManager.CreateStageAsync(request, stageinfo);
                    if (stageRes.Result == null)
                    {
                        errormessages.Add("Error while saving " + stageinfo.StageName + " in " +
                                          installeappRes.Result.AppTitle + " - app  :" +
                                          stageRes.Message);
                        continue;
                    }
                    // The stage roles for this stage are matched by StageName. Each role must
                    // exist in the role list with StatusId 1, and an existing stage role for the
                    // same stage and role is updated by its id.
                    var stageRoles = obj.StageRoles
                        .Where(x => x.StageName == stage.StageName)
                        .Select(x => x).ToList();
                    for (int j = 0; j < stageRoles.Count; j++)
                    {
                        var stagerole = stageRoles[j];
                        roleInfo = null;
                        existingstagerole = null;
                        filterinfo = null;
                        if (roleListResponse.Result.Count > 0 && roleListResponse.Result.Any(e =>
                                e.RoleName == stagerole.RoleName))
                        {
                            roleInfo = roleListResponse.Result.Where(e => e.RoleName == stagerole.RoleName)
                                .FirstOrDefault();
                        }

                        if (roleInfo != null && roleInfo.StatusId == 1)
                        {
                            if (stageroles.Count > 0 && stageroles.Any(x =>
                                    x.StageId == stageRes.Result.StageId &&
                                    x.RoleId == roleInfo.RoleId))
                            {
                                existingstagerole = stageroles.Where(x =>
                                    x.StageId == stageRes.Result.StageId &&
                                    x.RoleId == roleInfo.RoleId).FirstOrDefault();
                            }

                            var stageroleinfo = new Ellano.Platform.Apps.Requests.StageRole
                            {
                                StageId = stageRes.Result.StageId,
                                RoleId = roleInfo.RoleId,
                                ViewStage = stagerole.ViewStage,
                                ChangeStage = stagerole.ChangeStage,
                                ExcludeChangeRole = stagerole.ExcludeChangeRole,
                                ExcludeViewRole = stagerole.ExcludeViewRole,
                                StageRoleId = existingstagerole != null
                                    ? existingstagerole.StageRoleId
                                    : 0,
                                RemoteId = stagerole.RemoteId,
                            };
                            var stageroleresp =
                                await _stageManager.SaveStageRoleAsync(request, stageroleinfo);
                            if (stageroleresp.Status == ResponseStatus.Error)
                            {
                                errormessages.Add("Error In StageRoles for " +
                                                  stageRes.Result.StageName + " - stage and for " +
                                                  stagerole.RoleName + "  in " +
                                                  installeappRes.Result.AppTitle + " - app  :" +
                                                  stageroleresp.Message);
                            }
                            else
                            {
                                // A role that can view the stage, or is excluded from viewing it,
                                // is also attached to a filter. A report base filter whose
                                // DefaultFilteronUser equals the role name is used first;
                                // otherwise the filter is fetched by the stage's VersionGuid. If
                                // neither is found, an error is collected. The result of
                                // AddRoleToFilterAsync is not checked.
                                if (stagerole.ViewStage || stagerole.ExcludeViewRole)
                                {
                                    if (filters.Count > 0 && filters.Any(e =>
                                            e.DefaultFilteronUser == roleInfo.RoleName))
                                    {
                                        filterinfo = filters
                                            .Where(e => e.DefaultFilteronUser == roleInfo.RoleName)
                                            .FirstOrDefault();
                                    }
                                    else
                                    {
                                        var filterRes = await _filterManager.GetFilterAsync(selectRequest,
                                            stageRes.Result.VersionGuid);
                                        filterinfo = filterRes.Result;
                                    }

                                    if (filterinfo != null)
                                    {
                                        var filtroleReq = new FilterRole
                                        {
                                            RoleId = roleInfo.RoleId,
                                            Filter_Id = filterinfo.FilterId,
                                            ViewFilter = stagerole.ViewStage,
                                            ExcludeViewFilter = stagerole.ExcludeViewRole,
                                        };
                                        var filterroleres =
                                            await _filterManager.AddRoleToFilterAsync(request, filtroleReq, true);
                                    }
                                    else
                                    {
                                        errormessages.Add(" Error at Filter role saving  for " +
                                                          stageRes.Result.StageName + " - stage and for " +
                                                          stagerole.RoleName + "  in " +
                                                          installeappRes.Result.AppTitle +
                                                          " - app  : Filter Info doesn't exists");
                                    }
                                }
                            }
                        }
                    }

                    // Default stage roles are created only for roles found with StatusId 1, and
                    // the result of each creation is not checked. Stage reasons are matched to
                    // stored ones by reason text and stage id, so an existing reason is updated
                    // instead of added again.
                    var defaultstageroles = obj.DefaultStageRoles
                        .Where(e => e.StageName == stage.StageName).ToList();
                    var stagereason = obj.StageReasons
                        .Where(e => e.StageName == stage.StageName).Select(x => x).ToList();
                    foreach (var defaultStageRole in defaultstageroles)
                    {
                        roleInfo = null;
                        if (roleListResponse.Result.Count > 0 && roleListResponse.Result.Any(e =>
                                e.RoleName == defaultStageRole.RoleName))
                        {
                            roleInfo = roleListResponse.Result
                                .Where(e => e.RoleName == defaultStageRole.RoleName).FirstOrDefault();
                        }

                        if (roleInfo != null && roleInfo.StatusId == 1)
                        {
                            var prop = new DefaultStageRoleProperties
                            {
                                StageId = stageRes.Result.StageId,
                                RoleId = roleInfo.RoleId,
                                IsExclude = defaultStageRole.IsExclude,
                                Status = 1,
                            };
                            await _stageManager.CreateDefaultStageRoleAsync(request,
                                installeappRes.Result.InstalledAppId, prop);
                        }
                    }

                    foreach (var stagereasonitem in stagereason)
                    {
                        existingstagereason = null;
                        if (stagereasons.Count > 0)
                        {
                            if (stagereasons.Any(x => x.Reason == stagereasonitem.Reason &&
                                                      x.StageId == stageRes.Result.StageId))
                            {
                                existingstagereason = stagereasons.Where(x => x.Reason == stagereasonitem.Reason &&
                                                                              x.StageId == stageRes.Result.StageId).FirstOrDefault();
                            }
                        }

                        var stagereasoninfo = new Ellano.Platform.Apps.Requests.StageReason
                        {
                            Reason = stagereasonitem.Reason,
                            StageId = stageRes.Result.StageId,
                            StageReasonId = existingstagereason != null ? existingstagereason.StageReasonId : 0,
                            RemoteId = stagereasonitem.RemoteId,
                            ReasonType = stagereasonitem.ReasonType,
                        };
                        var stageresonResponse =
                            await _stageManager.SaveStageReasonAsync(request, stagereasoninfo);
                        if (stageresonResponse.Status == ResponseStatus.Error)
                        {
                            errormessages.Add("Error while saving  StageReason for " + stageinfo.StageName +
                                              "  in " + installeappRes.Result.AppTitle + " - app  :" +
                                              stageresonResponse.Message);
                        }
                    }

                    // The stage's status is checked only after its roles and reasons have been
                    // processed. An error here is collected, not returned.
                    if (stageRes.Status == ResponseStatus.Error)
                    {
                        errormessages.Add("Error while saving " + stageinfo.StageName + " in " +
                                          installeappRes.Result.AppTitle + " - app  :" +
                                          stageRes.Message);
                    }
                }
            }

            #endregion

            // A clone gets a single default version, "0.1", with no queries. After it is saved,
            // the installed-app row's appversion column is set to that number.
            if (IsDuplicate)
            {
                var version = new Ellano.Platform.Apps.Requests.AppVersion
                {
                    VersionNo = "0.1",
                    IsUpgrade = false,
                    ProviderType = "App",
                    Description = "Default Version",
                    IsNew = false,
                    AppId = installeappRes.Result.InstalledAppId,
                    AppUniqueId = installeappRes.Result.UniqueId,
                    Queries = new List<Ellano.Platform.Apps.Requests.AppVersionQuery>(),
                    MarketPlace = installeappreq.AppTitle,
                };
                var defaultversionres = await SaveVersionAsync(request, version);
                // The save status is checked before the version number is written, so a failed
                // save rolls back.
                if (defaultversionres.Status == ResponseStatus.Error || defaultversionres.Result == null)
                {
                    if (transaction.StartedLocal)
                    {
                        await request.RollbackTransactionAsync();
                    }

                    return ActionResponse<string>.CreateErrorResponse("404",
                        defaultversionres.Message + " while saving default version");
                }

                var queryres = new Update("ellano_installedapps")
                    .Value("appversion", defaultversionres.Result.VersionNo)
                    .Where(Exp.Eq(Platform.Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(),
                        installeappRes.Result.InstalledAppId));
                await BaseManager._repository.ExecuteAsync(request, queryres);
            }
            else
            {
                // The base filter is captured once, so each packaged version starts from the same
                // conditions instead of stacking the previous version's clauses.
                var versionbasefilter = selectRequest.Filter();
                foreach (var version in obj.AppVersion)
                {
                    // Only versions not yet present as upgrades for this app are processed. The
                    // filter builds on the conditions left in selectRequest before this loop.
                    filter_exp = versionbasefilter;
                    filter_exp &=
                        Exp.Eq(Platform.Apps.Infos.AppVersion.Property.AppId.ToString(),
                            installeappRes.Result.InstalledAppId) &
                        Exp.Eq(Platform.Apps.Infos.AppVersion.Property.VersionNo.ToString(),
                            version.VersionNo) &
                        Exp.Eq(Platform.Apps.Infos.AppVersion.Property.IsUpgrade.ToString(),
                            true);
                    selectRequest.Filter(filter_exp);
                    var searches = await GetVersionsAsync(selectRequest);
                    // Versions that already exist as upgrades for this app are skipped. The rest
                    // have their queries copied and their version group resolved by name, falling
                    // back to 0.
                    if (searches.Result.Count == 0)
                    {
                        List<Ellano.Platform.Apps.Requests.AppVersionQuery> queries = new List<Ellano.Platform.Apps.Requests.AppVersionQuery>();
                        foreach (AppVersionQueries versionquery in version.VersionQueries)
                        {
                            var query = new Ellano.Platform.Apps.Requests.AppVersionQuery
                            {
                                QueryName = versionquery.QueryName,
                                QueryString = versionquery.QueryString,
                                RemoteId = versionquery.RemoteId,
                            };
                            queries.Add(query);
                        }

                        var versiongroupRes =
                            await GetVersionGroupAsync(selectRequest, version.GroupName);
                        var versionreq = new Ellano.Platform.Apps.Requests.AppVersion
                        {
                            VersionNo = version.VersionNo,
                            Description = version.Description,
                            FileObj = null,
                            Queries = queries,
                            ProviderType = "App",
                            AppId = installeappRes.Result.InstalledAppId,
                            IsUpgrade = version.IsUpgrade,
                            VersionGroupId = versiongroupRes.Result != null
                                ? versiongroupRes.Result.VersionGroupId
                                : 0,
                            RemoteId = version.RemoteId,
                            AppUniqueId = installeappRes.Result.UniqueId,
                            MarketPlace = installeappreq.AppTitle,
                        };
                        // A version not marked as an upgrade is matched against the current filter
                        // plus the app id and version number. A match's VersionId is reused, and
                        // the request is then marked as an upgrade before saving.
                        if (!versionreq.IsUpgrade)
                        {
                            var filterquery = selectRequest.Filter();
                            filterquery &=
                                Exp.Eq(Platform.Apps.Infos.AppVersion.Property.AppId.ToString(),
                                    installeappRes.Result.InstalledAppId) &
                                Exp.Eq(Platform.Apps.Infos.AppVersion.Property.VersionNo.ToString(),
                                    version.VersionNo);
                            selectRequest.Filter(filterquery);
                            var verresponse = await GetVersionsAsync(selectRequest);
                            if (verresponse.Result.Count > 0)
                                versionreq.VersionId = verresponse.Result[0].VersionId;
                            versionreq.IsUpgrade = true;
                        }

                        // A failed version save rolls back and ends the import, because it carries
                        // the version's queries.
                        var appversionRes = await SaveVersionAsync(request, versionreq);
                        if (appversionRes.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }

                            return ActionResponse<string>.CreateErrorResponse("404",
                                appversionRes.Message + " - while executing version query");
                        }

                        // The appversion column is set after each saved version, so it ends up
                        // holding the number of the last version saved in package order.
                        if (appversionRes.Result != null)
                        {
                            var updatequery1 = new Update("ellano_installedapps")
                                .Value("appversion", appversionRes.Result.VersionNo)
                                .Where(Exp.Eq(Platform.Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(),
                                    installeappRes.Result.InstalledAppId));
                            await BaseManager._repository.ExecuteAsync(request, updatequery1);
                        }
                    }
                }
            }

            #region "DataApiImport"

            // Data APIs are imported only on a normal import. The first failure rolls back and
            // ends the import, naming the API.
            if (!IsDuplicate)
            {
                var dataapilist = obj.DataApis;
                for (int i = 0; i < dataapilist.Count; i++)
                {
                    var dataapiRes = await _idataapiManager.ImportAsync(request, false,
                        dataapilist[i]);
                    if (dataapiRes.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        return ActionResponse<string>.CreateErrorResponse("1",
                            "Error while importing " + dataapilist[i].ApiName + " api in " +
                            obj.AppTitle + " - app :- " + dataapiRes.Message);
                    }
                }
            }

            #endregion

            #region "DocPropertyActionProviderImport"

            if (!IsDuplicate)
            {
                // The app's stored doc property action providers are loaded first, then some of
                // them are deleted. If the package has no providers, every stored one is deleted.
                // If both sides have providers, only the stored ones matching a packaged one on
                // the key fields are deleted.
                var docpropertyactionproviders =
                    await _docTypeManager.DocPropertyActionProvidersAsync(selectRequest,
                        installeappRes.Result.InstalledAppId);
                var hasdocpropertyactionproviders =
                    new List<Ellano.Platform.Forms.Infos.DocPropertyActionProvider>();
                if (obj.DocPropertyActionProviders.Count == 0 &&
                    docpropertyactionproviders.Result.Count > 0)
                {
                    hasdocpropertyactionproviders = docpropertyactionproviders.Result;
                }

                if (obj.DocPropertyActionProviders.Count > 0 &&
                    docpropertyactionproviders.Result.Count > 0)
                {
                    // Otherwise only the existing providers whose key fields match a packaged one
                    // are deleted, so they can be re-created. The key fields are the table, the
                    // doc property, the action provider, the name, the type and the index.
                    hasdocpropertyactionproviders = docpropertyactionproviders.Result
                        .Where(e => obj.DocPropertyActionProviders
                            .Any(p => p.DocTypeTableName == e.DocTypeTableName && p.DocPropertyUniqueId == e.DocPropertyUniqueId &&
                                p.ActionProviderUniqueId == e.ActionProviderUniqueId && p.ActionName == e.ActionName &&
                                (int)p.ActionType == e.ActionType && p.ActionIndex == e.ActionIndex)).ToList();
                }

                for (int j = 0; j < hasdocpropertyactionproviders.Count; j++)
                {
                    var deldocpropertyactionprovider =
                        await _docTypeManager.DeletedocpropertyactionproviderAsync(request,
                            hasdocpropertyactionproviders[j]
                                .DocPropertyActionProviderId);
                    // A failed deletion ends the import at once with a "404" error.
                    if (deldocpropertyactionprovider.Status == ResponseStatus.Error)
                    {
                        return ActionResponse<string>.CreateErrorResponse("404",
                            "DocpropertyActionProvider deletion failed");
                    }
                }

                if (obj.DocPropertyActionProviders != null && obj.DocPropertyActionProviders.Count >
                    0)
                {
                    for (int i = 0;
                         i < obj.DocPropertyActionProviders.Count;
                         i++)
                    {
                        // Each packaged provider needs three things: a doctype resolved by table
                        // name, an action provider resolved by unique id, and a doc property
                        // resolved by unique id within that doctype. Each missing piece is
                        // collected as an error, and the provider is skipped.
                        var tabledoctypeRes =
                            await _docTypeManager.GetDocTypeByTableAsync(selectRequest,
                                obj.DocPropertyActionProviders[i].DocTypeTableName);
                        var actionprores =
                            await _formManager.GetActionProviderByUnqueIdAsync(selectRequest,
                                obj.DocPropertyActionProviders[i]
                                    .ActionProviderUniqueId);
                        if (tabledoctypeRes.Result == null)
                        {
                            errormessages.Add("Error for " +
                                              obj.DocPropertyActionProviders[i].ActionName +
                                              " provider :- " +
                                              obj.DocPropertyActionProviders[i]
                                                  .DocTypeTableName +
                                              " doctype info doesn't exists");
                            continue;
                        }

                        if (actionprores.Result == null)
                        {
                            errormessages.Add("Error for " +
                                              obj.DocPropertyActionProviders[i].ActionName +
                                              " provider :- Action provider info doesnot exists");
                            continue;
                        }

                        var docpropres =
                            await _docTypeManager.GetDocPropertiesbyUniqueIdAsync(selectRequest,
                                obj.DocPropertyActionProviders[i].DocPropertyUniqueId,
                                tabledoctypeRes.Result.DocTypeId);
                        if (docpropres.Result == null)
                        {
                            errormessages.Add("Error for " +
                                              obj.DocPropertyActionProviders[i].ActionName +
                                              " provider :- " +
                                              obj.DocPropertyActionProviders[i]
                                                  .DocPropertyUniqueId +
                                              " docproperty info doesnot exists");
                            continue;
                        }

                        Ellano.Platform.Forms.Infos.DocPropertyActionProvider docpropertyactionproviderinfo = null;
                        // The existing record is matched by DocPropertyId and ActionProviderId in
                        // the list loaded before the deletions. A match supplies the id to save
                        // over, and no match gives 0.
                        if (docpropertyactionproviders.Result.Count > 0 && docpropertyactionproviders.Result
                                .Any(x => x.DocPropertyId == docpropres.Result.DocPropertyId &&
                                          x.ActionProviderId == actionprores.Result.ActionProviderId))
                        {
                            docpropertyactionproviderinfo = docpropertyactionproviders.Result
                                .Where(x => x.DocPropertyId == docpropres.Result.DocPropertyId &&
                                            x.ActionProviderId == actionprores.Result.ActionProviderId)
                                .FirstOrDefault();
                        }

                        var docpropertyactionprovider = new Ellano.Platform.Forms.Requests.DocPropertyActionProvider();
                        docpropertyactionprovider.InstalledAppId =
                            installeappRes.Result.InstalledAppId;
                        docpropertyactionprovider.DocPropertyId =
                            docpropres.Result.DocPropertyId;
                        docpropertyactionprovider.ActionType =
                            (int)obj.DocPropertyActionProviders[i].ActionType;
                        docpropertyactionprovider.ActionIndex =
                            obj.DocPropertyActionProviders[i].ActionIndex;
                        docpropertyactionprovider.ActionProviderId = actionprores.Result.ActionProviderId;
                        docpropertyactionprovider.DocPropertyActionProviderId =
                            (docpropertyactionproviderinfo != null
                                ? docpropertyactionproviderinfo.DocPropertyActionProviderId
                                : 0);
                        var docpropertyactionproviderData =
                            await _docTypeManager.SaveDocPropertyActionProviderAsync(request,
                                docpropertyactionprovider);
                        if (docpropertyactionproviderData.Status == ResponseStatus.Error)
                        {
                            errormessages.Add("Error for " +
                                              obj.DocPropertyActionProviders[i].ActionName +
                                              " provider while saving : " +
                                              docpropertyactionproviderData.Message);
                        }
                    }
                }
            }

            #endregion

            #region "IntegrationImport"

            // Integrations are imported only on a normal import. A failure is collected rather
            // than returned, so the remaining integrations are still processed.
            if (!IsDuplicate)
            {
                var integrations = obj.Integrations;
                for (var i = 0; i < integrations.Count; i++)
                {
                    var integrationres = await _providerManager.ImportAsync(request, false,
                        integrations[i]);
                    if (integrationres.Status == ResponseStatus.Error)
                    {
                        errormessages.Add("Error In Integration for " + integrations[i].ProviderName +
                                          " provider in " + obj.AppTitle + " - app : " +
                                          integrationres.Message);
                    }
                }
            }

            #endregion

            // The commit happens before the collected errors are looked at, so a Warning result
            // still leaves everything that was saved in place.
            if (transaction.StartedLocal)
            {
                await request.CommitTransactionAsync();
            }

            // Collected messages are joined with "; \n ". For example, two errors A and B give "A;
            // \n B". Without errors, the result is the app title followed by " imported
            // succesfully", and the status is left at its default.
            if (errormessages.Count > 0)
            {
                errormessage = string.Join("; \n ", errormessages);
                return new ActionResponse<string>
                {
                    Result = errormessage,
                    Status = ResponseStatus.Warning,
                };
            }
            else
            {
                return new ActionResponse<string>
                {
                    Result = obj.AppTitle + " imported succesfully",
                };
            }
        }
    }
}
