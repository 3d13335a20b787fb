/*
 * Serves the user-facing app lists, app counts and user-to-app-group assignments, plus a
 * stored-procedure call, a file writer and a self-notification helper. The public list endpoints
 * each AND an app-type condition into the request's filter and hand the same request to the
 * private GetActiveUserAppsAsync. That method adds permission and activation conditions, loads
 * MyApp rows, resolves each title from role lists and, in create mode, attaches a default form.
 * Every query helper here writes its filter back into the request it receives, so a reused request
 * carries the last filter forward. SaveUserAppsAsync runs inside a request transaction and commits
 * only when it opened that transaction itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Reminders.Enums;
namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : Ellano.Platform.Managers.BaseManager_Ext, IAppManager
    {
        public async Task<Ellano.Platform.Data.ActionResponse> FormRoleUpdateProcedureAsync(Ellano.Platform.Data.ActionRequest request)
        {
            // The procedure gets its inputs from the request passed through unchanged.
            string proc_name = "updateformid_refuniqueid";
            var info = await _repository.ExecuteProcedureAsync(request, proc_name);
            // Only an Error status is treated as failure; any other status, whatever its message,
            // is reported as success.
            if (info.Status == Ellano.Platform.Data.ResponseStatus.Error) {
                return Ellano.Platform.Data.ActionResponse.CreateErrorResponse("Failed", info.Message);
            }
            return Ellano.Platform.Data.ActionResponse.CreateSuccessResponse("Success");
        }
        public static string CreateLocalXmlAsync(string filePath, string fileData)
        {

            // When either argument is null or empty, nothing is written and the method still
            // returns an empty string.
            if (!string.IsNullOrEmpty(fileData) && !string.IsNullOrEmpty(filePath)) {
                // The path is relative, so it resolves against the process's current directory:
                // "forms/a.xml" becomes "wwwroot/forms/a.xml". A rooted filePath makes
                // Path.Combine drop the "wwwroot/" prefix.
                filePath = System.IO.Path.Combine("wwwroot/", filePath);
                System.IO.FileInfo file = new System.IO.FileInfo(filePath);
                if (!file.Directory.Exists) {
                    System.IO.Directory.CreateDirectory(file.DirectoryName);
                }
                // The handle from File.Create is disposed straight away so that WriteAllText can
                // open the file. WriteAllText replaces any existing content.
                if (!file.Exists) {
                    var obj = System.IO.File.Create(filePath);
                    obj.Dispose();
                }
                System.IO.File.WriteAllText(file.FullName, fileData);
            }
            return string.Empty;
        }
        private async Task notifyUserAsync(Ellano.Platform.Data.ActionRequest arequest, string Subject, string Message)
        {
            // The reminder manager is resolved from the dependency container on each call, not
            // injected.
            Ellano.Platform.Reminders.Managers.IReminderManager remindermanager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Reminders.Managers.IReminderManager>();
            // The notification goes to the calling identity itself, as unread, with an empty
            // RefGuid and the server's local time.
            Ellano.Platform.Reminders.Requests.Reminder reminderObj = new Ellano.Platform.Reminders.Requests.Reminder
            {
                Subject = Subject,
                Message = Message,
                ToEllanoId = arequest.Identity.EllanoId,
                ToUserId = arequest.Identity.UserId,
                ReminderStatusId = (int)ReminderStatus.UnRead,
                RefGuid = "",
                ReminderTypeId = (int)ReminderType.Notification,
                ReminderDate = System.DateTime.Now
            };
            await remindermanager.SendReminderAsync(arequest, reminderObj);

        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get UserApps Count",
        AppName = "platform",
        Description = "GetUserAppsCount",
        ModuleName = "apps",
        PackageName = "ellano",
        MethodName = "GetUserAppsCount",
        UniqueName = "ellano_navigation_apps_GetUserAppsCount_get",
        ParamName1 = "AppGroupId")]
        public async Task<Ellano.Platform.Data.SelectResponse> GetUserAppsCountAsync(Ellano.Platform.Data.SelectRequest request, long AppGroupId)
        {
            int appcount = 0;
            string table = "ellano_userapps";
            // Counts InstalledAppId values in ellano_userapps for one app group. The value bound
            // to "@appgroupid" is added separately from the Where call.
            Ellano.Data.Sql.Select query = new Ellano.Data.Sql.Select(table).SelectCount("InstalledAppId").Where("appgroupid", AppGroupId);
            List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("@appgroupid", AppGroupId));
            System.Data.DataTable dt = await GetDataTableAsync(request, query, parameters);
            // With no rows, the count stays 0. Otherwise the first column of the first row is the
            // count, returned as a string such as "3".
            if (dt.Rows.Count > 0) {
                System.Data.DataRow item = dt.Rows[0];
                appcount = System.Convert.ToInt32(item[0]);
            }
            return new Ellano.Platform.Data.SelectResponse { Result = appcount.ToString() };

        }
        public async Task<SelectResponse<UserApp>> GetUserAppsByAppGroupIdandInstalledAppIdAsync(SelectRequest request, long InstalledAppId, long AppGroupId)
        {
            Exp filter = Exp.Eq(UserApp.Property.InstalledAppId.ToString(), InstalledAppId);
            // Any filter the caller already set is kept and ANDed with the id conditions. The
            // combined filter is then written back into the request, so the caller's request
            // object is changed.
            filter = (request.Filter() == null) ? filter : request.Filter() & filter;
            filter &= Exp.Eq(UserApp.Property.AppGroupId.ToString(), AppGroupId);
            request.Filter(filter);
            return await GetSingleAsync<UserApp>(request);
        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get UserApps by contactid",
        AppName = "platform",
        Description = "contact id is required",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_navigation_userapps_get_bycontactid",
        MethodName = "userapps",
        ParamName1 = "contactid")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<UserApp>>> GetUserAppsByContactIdAsync(Ellano.Platform.Data.SelectRequest request, long ContactId)
        {
            // Same merge pattern as above: the caller's filter AND ContactId, stored back on the
            // request before the list is fetched.
            Exp filter = Exp.Eq(UserApp.Property.ContactId.ToString(), ContactId);
            filter = (request.Filter() == null) ? filter : request.Filter() & filter;
            request.Filter(filter);
            return await GetListAsync<UserApp>(request);
        }

        [SelectMethod(AppName = "platform",
    ApiName = "Get Setting Apps",
    Description = "",
    ModuleName = "apps",
    PackageName = "ellano",
    UniqueName = "ellano_platform_apps_getsettingapps",
    MethodName = "getsettingapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetSettingAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            // The type condition is ANDed onto whatever filter the caller sent. Permission and
            // status checks are added later, in GetActiveUserAppsAsync.
            Exp filter = request.Filter();
            filter &= Exp.Eq(MyApp.Property.AppTypeId.ToString(), AppType.Setting);
            request.Filter(filter);
            return await GetActiveUserAppsAsync(request);
        }
        [SelectMethod(AppName = "platform",
ApiName = "Get Configuration Apps",
Description = "",
ModuleName = "apps",
PackageName = "ellano",
UniqueName = "ellano_platform_apps_getconfigurationapps",
MethodName = "getconfigurationapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetConfigurationAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(MyApp.Property.AppTypeId.ToString(), AppType.Configuration);
            request.Filter(filter);
            return await GetActiveUserAppsAsync(request);
        }
        [SelectMethod(AppName = "platform",
ApiName = "Get Configurations Apps",
Description = "",
ModuleName = "apps",
PackageName = "ellano",
UniqueName = "ellano_platform_apps_getconfigurationappsallapptypes",
MethodName = "getconfigurationsappsallapptypes")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetConfigurationAppsAllApptypesAsync(Ellano.Platform.Data.SelectRequest request)
        {
            Exp filter = request.Filter();
            // Unlike the single-type lists, this one accepts three app types at once:
            // Configuration, Setting and Developer.
            filter &= Exp.In(MyApp.Property.AppTypeId.ToString(), new int[] { (int)AppType.Configuration, (int)AppType.Setting, (int)AppType.Developer });
            request.Filter(filter);
            return await GetActiveUserAppsAsync(request);
        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get MyApps by contactid",
        AppName = "platform",
        Description = "contact id is required",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_navigation_myapps_get_loginid",
        MethodName = "myapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetMyAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            Exp filter = request.Filter();
            // "My apps" is limited to AppType.User rows.
            filter &= Exp.Eq(MyApp.Property.AppTypeId.ToString(), AppType.User);
            request.Filter(filter);
            return await GetActiveUserAppsAsync(request);
        }
        [SelectMethod(AppName = "platform",
    ApiName = "Get Dev Apps",
    Description = "",
    ModuleName = "apps",
    PackageName = "ellano",
    UniqueName = "ellano_platform_apps_getdevapps",
    MethodName = "getdevapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetDevAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(MyApp.Property.AppTypeId.ToString(), AppType.Developer);
            request.Filter(filter);
            return await GetActiveUserAppsAsync(request);
        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get MyApp",
        AppName = "platform",
        Description = "Get MyApp",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_navigation_apps_installedapp_getmyapp",
        MethodName = "GetMyApp", ParamName1 = "InstalledAppId")]
        public async Task<Ellano.Platform.Data.SelectResponse<InstalledApp>> GetMyAppAsync(Ellano.Platform.Data.SelectRequest request, long InstalledAppId)
        {
            // Plain pass-through to GetInstalledAppAsync, exposed under its own API name.
            return await GetInstalledAppAsync(request, InstalledAppId);
        }

        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get Active User Apps",
        AppName = "platform",
        Description = "To Get Active User Apps",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_navigation_getactiveuserapps",
        MethodName = "getactiveuserapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetActiveUserAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            // The public overload always runs in UserApp mode, so every permitted, activated app
            // is returned, with no form lookup.
            return await GetActiveUserAppsAsync(request, SettingType.UserApp);
        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = "Get Create Apps",
        AppName = "platform",
        Description = "To Get Create Apps",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_navigation_getcreateapps",
        MethodName = "getcreateapps")]
        public async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetCreateAppsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(MyApp.Property.AppTypeId.ToString(), AppType.User);
            request.Filter(filter);
            // Create mode keeps only user apps for which a default form configuration with
            // permission is found (see CanCreate below).
            return await GetActiveUserAppsAsync(request, SettingType.CreateApp);
        }
        /// <summary>
        /// Builds the final app list. It first narrows the request to permitted, activated apps and
        /// fetches them. It then sets titles from role membership and, in CreateApp mode, attaches
        /// form data and drops apps without it. Callers' filters are preserved because this method
        /// ANDs onto request.Filter().
        /// </summary>
        private async Task<Ellano.Platform.Data.SelectResponse<List<MyApp>>> GetActiveUserAppsAsync(Ellano.Platform.Data.SelectRequest request, SettingType settingType)
        {
            Exp filter = request.Filter();
            // Admins skip the permission subquery and see every activated app that matches the
            // filter.
            if (!request.Identity.IsAdmin) {
                var expr = Exp.Eq("userid", request.Identity.UserId);
                // App access is the app's View permission (SaveDynamicAppAsync), granted by any of
                // the values it offers.
                Exp expr1 = expr & Exp.In("settingvalue", new[] { (int)Ellano.Platform.Data.Enums.PermissionLevel.Read, (int)Ellano.Platform.Data.Enums.PermissionLevel.Write, (int)Ellano.Platform.Data.Enums.PermissionLevel.Create, (int)Ellano.Platform.Data.Enums.PermissionLevel.Delete });
                Ellano.Data.Expressions.Exp expr2 = expr1 & Exp.Eq(AppPermission.Property.PermissionLevelId.ToString(), (int)SettingType.View);
                // The subquery yields the distinct installed app ids reachable by this user. The
                // joins run role settings to app permissions on settingname = systemname, to
                // installed apps on refid, and to the user's roles on roleid.
                Select sql1 = new Select("ellanopermissions_approlesettings ar")
                  .Columns("ia.installedappid")
                  .Distinct()
                 .InnerJoin("ellanopermissions_apppermissions ap", Exp.EqColumns("ar.settingname", "ap.systemname"))
                 .InnerJoin("ellano_installedapps ia", Exp.EqColumns("ar.refid", "ia.installedappid"))
                 .InnerJoin("ellanopermissions_userroles", Exp.EqColumns("ar.roleid", "ellanopermissions_userroles.roleid"))
                 .Where(expr2);
                // The outer MyApp filter keeps only apps whose InstalledAppId is in the subquery
                // result.
                filter &= Exp.In(MyApp.Property.InstalledAppId.ToString(), sql1);

            }
            filter &= Exp.Eq(MyApp.Property.AppStatusId.ToString(), (int)Ellano.Platform.Apps.Enums.AppStatus.Activated);
            request.Filter(filter);
            var appinfo = await GetListAsync<MyApp>(request);
            var myapps = new List<MyApp>();
            List<UserRole> userRoles = null;
            // User roles are loaded only for non-admins; they are used only in the non-admin title
            // check below.
            if (!request.Identity.IsAdmin) {
                var userRoleInfos = await _identityManager.GetUserRolesAsync(request, request.Identity.UserId);
                if (userRoleInfos != null && userRoleInfos.Result.Count > 0) {
                    userRoles = userRoleInfos.Result;
                }
            }
            List<AppConfiguration> appconfigurations = null;
            // The form lookup runs only in create mode, and only when at least one app was found.
            // This avoids an IN filter over an empty id list.
            if (settingType == SettingType.CreateApp && appinfo.Result.Count > 0) {
                var appIds = appinfo.Result.Select(s => s.InstalledAppId).ToList();
                // This replaces the request's filter rather than ANDing onto it, so the request
                // leaves this method carrying the configuration filter.
                filter = Exp.Eq(AppConfiguration.Property.ConfigurationTypeId.ToString(), ConfigurationType.Form);
                filter &= Exp.Eq(AppConfiguration.Property.AppStatusId.ToString(), (int)Ellano.Platform.Apps.Enums.AppStatus.Activated);
                filter &= Exp.Eq(AppConfiguration.Property.DefaultForm.ToString(), true);
                filter &= Exp.In(AppConfiguration.Property.InstalledAppId.ToString(), appIds);
                request.Filter(filter);
                var configInfos = await GetAppConfigurationsAsync(request);
                if (configInfos.Result.Count > 0) {
                    // The configurations are further narrowed by
                    // ConfigurationswithpermissionAsync; appconfigurations stays null when none
                    // were found.
                    appconfigurations = await ConfigurationswithpermissionAsync(request, configInfos.Result);
                }
            }

            foreach (var item in appinfo.Result) {

                // AppTitle is replaced by DisplayText only when both RoleIds and DisplayText are
                // set; otherwise the loaded AppTitle stays.
                if (!string.IsNullOrEmpty(item.RoleIds) && !string.IsNullOrEmpty(item.DisplayText)) {
                    // The Default marker gives every user, admin or not, the DisplayText title.
                    if (item.RoleIds == AppConstants.Default) {
                        item.AppTitle = item.DisplayText;
                    }
                    if (!request.Identity.IsAdmin && item.RoleIds != AppConstants.Default) {
                        // RoleIds is a pipe-separated list of numeric ids. Example: "3|7" becomes
                        // [3, 7]; a user holding role 7 matches, so the title becomes DisplayText.
                        // Admins with non-default RoleIds keep the loaded AppTitle.
                        var roleids = item.RoleIds.Split('|').Select(s => System.Convert.ToInt64(s)).ToList();
                        var displayRoles = userRoles.Where(w => roleids.Any(a => a == w.RoleId)).ToList();
                        if (displayRoles != null && displayRoles.Count > 0) {
                            item.AppTitle = item.DisplayText;
                        }
                    }
                }
                if (settingType == SettingType.CreateApp) {
                    AppConfiguration appconfigurationinfo = null;
                    if (appconfigurations != null && appconfigurations.Count > 0 && appconfigurations.Any(a => a.InstalledAppId == item.InstalledAppId)) {
                        // When several default forms exist for one app, the one with the lowest
                        // AppConfigurationId wins. Example: ids 12 and 9 give 9 and its FormId.
                        appconfigurationinfo = appconfigurations.Where(w => w.InstalledAppId == item.InstalledAppId).OrderBy(o => o.AppConfigurationId).FirstOrDefault();
                        item.AppConfigurationId = appconfigurationinfo.AppConfigurationId;
                        item.FormId = appconfigurationinfo.FormId;
                        item.CanCreate = true;
                    }
                    else item.CanCreate = false;
                    appconfigurationinfo = null;
                }
                // In UserApp mode every row is kept. In CreateApp mode only rows flagged CanCreate
                // are kept.
                if (settingType == SettingType.UserApp || item.CanCreate) {
                    // A fresh MyApp is built rather than returning the loaded row.
                    // InstalledAppName is set from the resolved AppTitle, and UserId is taken from
                    // the caller's identity.
                    myapps.Add(new MyApp
                    {
                        AppColor = item.AppColor,
                        AppGroupId = item.AppGroupId,
                        AppGroupName = item.AppGroupName,
                        GroupIconName = item.GroupIconName,
                        AppIndex = item.AppIndex,
                        AppTitle = item.AppTitle,
                        InstalledAppName = item.AppTitle,
                        UserId = request.Identity.UserId,
                        MyAppId = item.MyAppId,
                        GroupableStatusId = item.GroupableStatusId,
                        ParentAppId = item.ParentAppId,
                        CanCreate = item.CanCreate,
                        IconName = item.IconName,
                        ImageUrl = item.ImageUrl,
                        SvgIconUrl = item.SvgIconUrl,
                        Description = item.Description,
                        AppTypeId = item.AppTypeId,
                        AppGroupIndex = item.AppGroupIndex,
                        DisplayIndex = item.DisplayIndex,
                        ReportId = item.ReportId,
                        FormId = item.FormId,
                        AppConfigurationId = item.AppConfigurationId
                    });
                }
            }
            // The total count reported is the length of the filtered list, not a count from the
            // database.
            return SelectResponse<List<MyApp>>.CreateSuccessResponse("selected", myapps, myapps.Count);
        }
        [Ellano.Platform.DataSources.Attributes.SelectMethodAttribute(ApiName = " HasSettings",
        AppName = "platform",
        Description = "",
        ModuleName = "apps",
        PackageName = "ellano",
        UniqueName = "ellano_platform_apps_hassettings",
        MethodName = "hassettings")]
        public async Task<Ellano.Platform.Data.SelectResponse<bool>> HasSettingsAsync(Ellano.Platform.Data.SelectRequest request)
        {
            // Admins get true without any query.
            if (request.Identity.IsAdmin) { return new Ellano.Platform.Data.SelectResponse<bool> { Result = true }; }
            Exp filter = request.Filter();
            filter &= Exp.In(MyApp.Property.AppTypeId.ToString(), new int[] { (int)AppType.Configuration, (int)AppType.Setting, (int)AppType.Developer });
            request.Filter(filter);
            // Paging is set to (0, 1); the answer rests only on whether the resulting list is
            // non-empty after the permission and status filters.
            request.SetPaging(0, 1);
            var apps = await GetActiveUserAppsAsync(request);
            return new Ellano.Platform.Data.SelectResponse<bool> { Result = (apps.Result.Count > 0) };
        }

        #region UserApps Methods
        [Ellano.Platform.DataSources.Attributes.ActionMethodAttribute(
     ApiName = "Save UserApp",
     AppName = "platform",
     Description = "save UserApp",
     UniqueName = "ellano_navigation_userapps_save",
     MethodName = "saveuserapps",
     ModuleName = "apps",
     PackageName = "ellano")]
        public async Task<ActionResponse<UserApp>> SaveUserAppsAsync(Ellano.Platform.Data.ActionRequest request, List<Ellano.Platform.Apps.Requests.UserApp> obj)
        {
            // Holds the last entity handled by the loop. Its __Id is returned at the end, and with
            // an empty list it is this blank entity.
            Ellano.Platform.Apps.Entities.UserAppEntity entity = new Ellano.Platform.Apps.Entities.UserAppEntity();
            using (var requestTrans = await request.BeginTransactionAsync()) {
                // One select request is built from the action request and reused across every item
                // in the loop.
                Ellano.Platform.Data.SelectRequest sRequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                foreach (var app in obj) {
                    // Only admins with PublicGroup set move the installed app itself into the
                    // chosen group. The lookup is skipped silently when the app id is not found.
                    if (request.Identity.IsAdmin && app.PublicGroup) {
                        var Installedapp = await _repository.GetAsync<Ellano.Platform.Apps.Entities.InstalledAppEntity>(sRequest, app.InstalledAppId);
                        if (Installedapp != null) {
                            Installedapp.AppGroupId = app.AppGroupId;
                            await _repository.SaveAsync<Ellano.Platform.Apps.Entities.InstalledAppEntity>(request, Installedapp);
                        }
                    }
                    // A fresh response with a null Result means "no existing row". That is what
                    // every item with AppGroupId 0 gets, since the lookup is skipped.
                    Ellano.Platform.Data.SelectResponse<UserApp> userapps = new Ellano.Platform.Data.SelectResponse<UserApp>();
                    if (app.AppGroupId != 0) {
                        // The filter is cleared first because the lookup ANDs onto the request's
                        // existing filter. Without this, ids from earlier items would accumulate
                        // and match nothing.
                        sRequest.Filter(null);
                        userapps = await GetUserAppsByAppGroupIdandInstalledAppIdAsync(sRequest, app.InstalledAppId, app.AppGroupId);
                    }
                    entity = new UserAppEntity();

                    // Active: an existing row for the group and app is reactivated and regrouped;
                    // otherwise a new row is inserted for the current user.
                    if (app.GroupableStatusId == GroupableStatus.Active) {

                        if (userapps.Result != null) {
                            entity = await _repository.GetAsync<UserAppEntity>(sRequest, userapps.Result.UserAppId);
                            entity.GroupableStatusId = GroupableStatus.Active;
                            entity.AppGroupId = app.AppGroupId;
                        }
                        else {
                            app.GroupableStatusId = GroupableStatus.Active;
                            entity.UserId = request.Identity.UserId;
                            entity.InstalledAppId = app.InstalledAppId;
                            entity.GroupableStatusId = app.GroupableStatusId;
                            entity.DisplayIndex = app.DisplayIndex;
                            entity.AppGroupId = app.AppGroupId;
                            // Marks the entity for insert rather than update when it is saved.
                            entity.__IsNewEntity = true;
                        }
                        await _repository.SaveAsync<UserAppEntity>(request, entity);
                    }
                    // Inactive removes the existing row by its id. When no row exists, an Inactive
                    // item does nothing.
                    if (app.GroupableStatusId == GroupableStatus.Inactive && userapps.Result != null) {
                        entity = await _repository.GetAsync<UserAppEntity>(sRequest, userapps.Result.UserAppId);
                        entity.GroupableStatusId = GroupableStatus.Inactive;
                        entity.AppGroupId = 0;
                        await _repository.DeleteAsync<UserAppEntity>(request, entity.__Id);
                    }
                }
                // Commit happens only when this call opened the transaction; an enclosing caller's
                // transaction is left for that caller to commit.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                UserApp Info = new UserApp();
                // The AppGroupId field of the returned UserApp carries the __Id of the last entity
                // processed, not a group id.
                Info.AppGroupId = entity.__Id;
                return ActionResponse<UserApp>.CreateSuccessResponse("success.", Info);
            }
        }
        #endregion
    }
}
