/*
 * Implements the app-group, app-permission and permission autocomplete services of the app
 * manager, most of them exposed through SelectMethod or ActionMethod attributes. Read methods
 * build an Exp filter on the incoming SelectRequest and pass it to GetSingleAsync or GetListAsync.
 * Write methods either load and save entities through _repository or send Update statements
 * through _repository.ExecuteAsync. Methods that open a transaction commit or roll back only when
 * it was started locally, so a transaction opened further up stays the caller's to finish. Group
 * membership is stored on each installed app's AppGroupId, where zero means ungrouped, and saving,
 * deleting and the ungrouped-apps query all depend on that.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data;

using System.Dynamic;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Membership.Infos;
namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        #region App Group Services

        #region SelectMethod masters
        [SelectMethod(ApiName = "Get App Group by Id", ParamName1 = "appgroupid", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_getappgroup", Description = "app groupid is required", MethodName = "appgroups", PackageName = "ellano")]
        public async Task<SelectResponse<AppGroup>> GetAppGroupAsync(SelectRequest request, long AppGroupId)
        {
            // The request's filter is set to a match on this id alone, and GetSingleAsync then
            // reads one group; SaveAppGroupAsync relies on this to return the stored row after a
            // save.
            request.Filter(Exp.Eq(AppGroup.Property.AppGroupId.ToString(), AppGroupId));
            return await GetSingleAsync<AppGroup>(request);
        }

        [SelectMethod(ApiName = "get ungrouped apps", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_getungroupedapps", Description = "get apps with appgroupid equals zero", MethodName = "ungroupedapps", PackageName = "ellano")]
        public async Task<SelectResponse<List<InstalledApp>>> GetUngroupedAppsAsync(SelectRequest request)
        {
            // Zero is the "no group" value that DeleteAppGroupAsync writes when it ungroups apps,
            // so apps freed by a delete show up here.
            Exp exp = Exp.Eq(InstalledApp.Property.AppGroupId.ToString(), 0);
            // Any filter the caller already set is kept by AND-ing it with the group condition; a
            // null filter is replaced rather than combined.
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            // Only apps flagged for display with IsDisplay equal to 1 are returned; nameof on the
            // enum member yields the same column name as ToString would.
            exp &= Exp.Eq(nameof(InstalledApp.Property.IsDisplay), 1);

            request.Filter(exp);
            return await GetListAsync<InstalledApp>(request);
        }
        #endregion

        #region ActionMethod masters
        [ActionMethod(ApiName = "save app group", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_saveappgroup", Description = "save app group", MethodName = "saveappgroup", PackageName = "ellano")]
        public async Task<ActionResponse<AppGroup>> SaveAppGroupAsync(ActionRequest request, Requests.AppGroup obj)
        {
            // Validation runs before any entity is created or loaded, for new and existing groups
            // alike.
            if (obj.AppGroupId == 0 || obj.AppGroupId != 0)
            {
                //Validate app group object here        
                ActionResponse validateResult = await obj.ValidateAsync(request);
                // A validation error returns at once with code "1" and the validator's message,
                // and nothing is written.
                if (validateResult.Status == ResponseStatus.Error)
                {
                    return ActionResponse<AppGroup>.CreateErrorResponse("1", validateResult.Message);
                }
            }

            // Starts empty so that the success response at the end carries whatever the post-save
            // reload found.
            var info = new SelectResponse<AppGroup>();

            // The select request is derived from the action request and reused for every read
            // below, including the reload and the per-app lookups.
            var srequest = SelectRequest.FromRequest(request);

            AppGroupEntity entity;
            try
            {
                //Save app group            
                if (obj.AppGroupId == 0)
                {
                    // AppGroupId 0 means a new group; __IsNewEntity tells the repository to insert
                    // rather than update.
                    entity = new AppGroupEntity
                    {
                        __IsNewEntity = true
                    };
                }
                else
                {
                    // An existing group is loaded by id; if the repository returns null, the
                    // property assignments below throw and the catch turns that into a "400"
                    // error.
                    entity = await _repository.GetAsync<AppGroupEntity>(srequest, obj.AppGroupId);
                }

                // A public group is stored with UserId 0 and belongs to no user; otherwise the
                // group is tied to the calling user's id.
                if (obj.PublicGroup) entity.UserId = 0;
                else entity.UserId = request.Identity.UserId;
                entity.AppGroupName = obj.AppGroupName;
                entity.DisplayIndex = obj.DisplayIndex;
                entity.IconName = obj.IconName;
                ActionResponse<AppGroupEntity> _result = await _repository.SaveAsync<AppGroupEntity>(request, entity);

                // On a successful save the group is read back by its saved __Id, so the response
                // reflects the stored row rather than the request object.
                if (_result.Status == ResponseStatus.Success)
                {
                    var groupEntity = _result.Result;
                    info = await GetAppGroupAsync(srequest, groupEntity.__Id);
                }
                else
                {
                    // A failed save stops here, before any installed app is moved into the group.
                    return ActionResponse<AppGroup>.CreateErrorResponse("400", "App Group Creation Failed");
                }

                //Save InstalledApps                
                if (obj.InstalledApps != null)
                {
                    // Each listed installed app is moved into the group one by one; these saves
                    // happen after the group itself is already saved, so a failure here leaves the
                    // group in place.
                    for (int i = 0; i < obj.InstalledApps.Count; i++)
                    {
                        var pEntity = new InstalledAppEntity();

                        // Entries go through Convert.ToInt64, so both numeric and numeric-string
                        // ids work; an entry that cannot be converted throws and lands in the
                        // catch below.
                        pEntity = await _repository.GetAsync<InstalledAppEntity>(srequest, Convert.ToInt64(obj.InstalledApps[i]));
                        // Ids that match no installed app are skipped silently instead of failing
                        // the whole save.
                        if (pEntity != null)
                        {
                            pEntity.AppGroupId = entity.__Id;
                            ActionResponse<InstalledAppEntity> result = await _repository.SaveAsync<InstalledAppEntity>(request, pEntity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from loading, saving or id conversion come back as a "400" error with
                // the exception text appended.
                return ActionResponse<AppGroup>.CreateErrorResponse("400", "App Group Creation Failed " + ex.Message.ToString());
            }
            //Return app groups after operation                        
            return ActionResponse<AppGroup>.CreateSuccessResponse("App Group Saved Successfully", info.Result);
        }

        [ActionMethod(ApiName = "change app group", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_changeappgroup", Description = "change app group", MethodName = "changeappgroup", PackageName = "ellano")]
        public async Task<ActionResponse> ChangeAppGroupAsync(ActionRequest request, Requests.InstalledApp obj)
        {
            // Wraps the single update so that it can be rolled back on error when this method
            // started the transaction.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var dict = new Dictionary<string, object>();
                // Only TableName and Id from these options are used to build the query below; the
                // WHERE clause names the InstalledAppId column directly.
                EntityOptions options = new EntityOptions
                {
                    IsIdentity = true,
                    IsNewEntity = false,
                    PkColumn = obj.InstalledAppId.ToString(),
                    Id = obj.InstalledAppId,
                    TableName = "ellano_installedapps"
                };

                dict.Add("AppGroupId", obj.AppGroupId);
                // The request's DisplayIndex is written to the AppIndex column, not to a column
                // named DisplayIndex.
                dict.Add("AppIndex", obj.DisplayIndex);

                // One UPDATE sets both the group and the position of the single installed app
                // matched by InstalledAppId.
                IDmlQuery dmlQuery = new Update(options.TableName).Values(dict).Where(Exp.Eq("InstalledAppId", options.Id));

                ActionResponse result = await _repository.ExecuteAsync(request, dmlQuery);

                if (result.Status == ResponseStatus.Error)
                {
                    // Rollback and commit happen only when this call began the transaction; inside
                    // an outer transaction the error is returned and the caller decides.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return result;
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }

            // Success is reported after the using block has disposed the transaction handle.
            return ActionResponse.CreateSuccessResponse("App Group Changed Successfully", null);
        }
        /// <summary>
        /// Resolves a group name to its id, creating a public group when none exists yet. Returns 0
        /// when the name is null or empty, or when creating the group yields no result.
        /// </summary>
        private async Task<long> GetOrCreateAppGroupAsync(ActionRequest request, string appGroupName)
        {
            long appGroupId = 0;
            var sRequest = SelectRequest.FromRequest(request);
            if (!string.IsNullOrEmpty(appGroupName))
            {
                // Looks the group up by name through an overload that takes the name in place of
                // the numeric id.
                var appgroup = await GetAppGroupAsync(sRequest, appGroupName);
                if (appgroup.Result == null)
                {
                    // A group created here is public, so SaveAppGroupAsync stores it with UserId
                    // 0; AppGroupId is left unset, and InstalledApps is not set either, so no apps
                    // are moved.
                    var appGroupReq = new Requests.AppGroup
                    {
                        AppGroupName = appGroupName,
                        DisplayIndex = 0,
                        IconName = "",
                        PublicGroup = true,
                        ContactId = 0
                    };
                    var groupResult = await SaveAppGroupAsync(request, appGroupReq);
                    // A failed save returns an error response with no Result, so the id stays 0.
                    if (groupResult.Result != null)
                        appGroupId = groupResult.Result.AppGroupId;
                }
                else
                {
                    appGroupId = appgroup.Result.AppGroupId;
                }
            }
            return appGroupId;
        }
        [ActionMethod(ApiName = "save appgroup settings", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_saveappgroupsettings", Description = "save appgroup settings", MethodName = "saveappgroupsettings", PackageName = "ellano")]
        public async Task<ActionResponse> SaveAppGroupSettingsAsync(ActionRequest request, List<AppSetting> appSettings)
        {
            // List order decides display order: the setting at position i gets DisplayIndex i + 1,
            // so the first group is 1, not 0.
            for (int i = 0; i < appSettings.Count; i++)
            {
                //Update app group
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    EntityOptions options = new EntityOptions
                    {
                        IsIdentity = false,
                        IsNewEntity = false,
                        PkColumn = "AppGroupId",
                        TableName = "ellano_appgroups"
                    };
                    // For example, with settings for groups 5 and 8 in that order, group 5 gets
                    // DisplayIndex 1 and group 8 gets 2.
                    IDmlQuery dmlQuery = new Update(options.TableName).
                        Value("DisplayIndex", i + 1).
                        Where(Exp.Eq(options.PkColumn, appSettings[i].GroupId));

                    ActionResponse result = await _repository.ExecuteAsync(request, dmlQuery);

                    // An error returns at once; updates for earlier settings, already committed if
                    // started locally, are not undone.
                    if (result.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return result;
                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                //Update installed Apps
                if (appSettings[i].AppIds.Count > 0)
                {
                    // All app updates for one group share one transaction, so a failure on any app
                    // rolls back that group's app changes when started locally.
                    using (var requestTrans = await request.BeginTransactionAsync())
                    {
                        // Each app is assigned to the group and numbered by list position: with
                        // AppIds [7, 9], app 7 gets DisplayIndex 1 and app 9 gets 2, both in this
                        // group.
                        for (int j = 0; j < appSettings[i].AppIds.Count; j++)
                        {
                            var InstalledAppId = appSettings[i].AppIds[j];
                            var dict = new Dictionary<string, object>();
                            EntityOptions options = new EntityOptions
                            {
                                IsIdentity = false,
                                IsNewEntity = false,
                                PkColumn = "InstalledAppId",
                                TableName = "ellano_installedapps"
                            };

                            dict.Add("AppGroupId", appSettings[i].GroupId);
                            dict.Add("DisplayIndex", j + 1);

                            // The update matches by the InstalledAppId column only; an id that
                            // matches no row changes nothing and is not treated as an error here.
                            IDmlQuery dmlQuery = new Update(options.TableName).Values(dict).Where(Exp.Eq(options.PkColumn, InstalledAppId));

                            ActionResponse result = await _repository.ExecuteAsync(request, dmlQuery);

                            if (result.Status == ResponseStatus.Error)
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return result;
                            }
                        }

                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                    }
                }
            }

            return ActionResponse.CreateSuccessResponse("AppGroup settings saved successfully", null);
        }

        [ActionMethod(ApiName = "delete app group", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_platform_apps_deleteappgroup", Description = "ungroup all apps and delete app group", MethodName = "deleteappgroup", ParamName1 = "appgroupid", PackageName = "ellano")]
        public async Task<ActionResponse<AppGroup>> DeleteAppGroupAsync(ActionRequest request, long AppGroupId)
        {
            // Ungrouping the apps and deleting the group share one transaction, so a failed delete
            // can undo the ungrouping when started locally.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {

                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    // The group is loaded only to decide whether its apps need ungrouping.
                    var appGroupDetails = await _repository.GetAsync<AppGroupEntity>(srequest, AppGroupId);
                    // For a group that is not found, the ungrouping is skipped, but the delete
                    // below still runs and its result decides the response.
                    if (appGroupDetails != null)
                    {
                        var InstalledAppInfo = await GetInstalledAppsAsync(srequest, AppGroupId);
                        // Each app in the group is reloaded as an entity and saved with AppGroupId
                        // 0, which makes it appear in GetUngroupedAppsAsync.
                        foreach (var installedApp in InstalledAppInfo.Result)
                        {
                            var Installedapp = await _repository.GetAsync<InstalledAppEntity>(srequest, installedApp.InstalledAppId);
                            if (Installedapp != null)
                            {
                                Installedapp.AppGroupId = 0;
                                await _repository.SaveAsync(request, Installedapp);
                            }
                        }
                    }



                    // The group row is removed only after its apps have been moved out of it.
                    var deleteResult = await _repository.DeleteAsync<AppGroupEntity>(request, AppGroupId);
                    if (deleteResult.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<AppGroup>.CreateErrorResponse("1", "Error : App Group Deletion Failed");
                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<AppGroup>.CreateSuccessResponse("Deleted", null);
                }
                catch (Exception ex)
                {
                    // Any exception, including one from the per-app saves, rolls back when started
                    // locally and returns code "1" with the exception text.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<AppGroup>.CreateErrorResponse("1", "Error : " + ex.Message);
                }
            }
        }
        #endregion

        #endregion

        #region AppPermission Service
        [SelectMethod(ApiName = "Get Role Settings By Role And Stage", AppName = "platform", ModuleName = "roles", UniqueName = "ellano_navigation_GetRoleSettingsByRoleAndStage", Description = "Get Role Settings By Role And Stage", MethodName = "getrolesettingsbyroleandstage", ParamName1 = "roleid", ParamName2 = "installedappid", ParamName3 = "isstage", PackageName = "ellano")]
        public async Task<SelectResponse<List<AppPermission>>> GetAppPermissionsByRoleAndStageAsync(SelectRequest request, long RoleId, long InstalledAppId, bool IsStage)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Reads stage-level or app-level permissions depending on IsStage, then adds to each
            // item its parsed applicable values and the role's current setting.
            SelectResponse<List<AppPermission>> list = await GetAppPermissionsAsync(srequest, InstalledAppId, IsStage, RoleId);
            foreach (var item in list.Result)
            {
                item.ApplicableValuesList = new List<PermissionLevel>();
                // ApplicableValues is a '|'-separated list of PermissionLevel names; a value "X|Y"
                // yields two parsed entries in that order.
                var applicable = item.ApplicableValues.Split('|').ToList();
                for (int i = 0; i < applicable.Count; i++)
                {
                    // Enum.Parse throws on a name that is not a PermissionLevel member, including
                    // the empty string produced by a trailing '|', and that fails the whole call.
                    PermissionLevel enm = (PermissionLevel)Enum.Parse(typeof(PermissionLevel), applicable[i]);
                    item.ApplicableValuesList.Add(enm);
                }

                // The role setting is looked up by this role, the permission's id and, for stage
                // permissions, its StageId.
                SelectResponse<AppRoleSetting> rolesettinginfo = await this.GetAppRolesetingsAsync(SelectRequest.FromRequest(request), IsStage, RoleId, item.AppPermissionId, item.StageId);
                // SettingValue is set only when a role setting exists; otherwise it keeps whatever
                // value the loaded item had.
                if (rolesettinginfo.Result != null) { item.SettingValue = (PermissionLevel)rolesettinginfo.Result.SettingValue; }


            }


            return list;
        }

        /// <summary>
        /// Narrows the request's existing filter to one role and one permission. The
        /// AppRoleSettingId argument is matched against the AppPermissionId column.
        /// </summary>
        public async Task<SelectResponse<AppRoleSetting>> GetAppRolesetingsAsync(SelectRequest request, bool Stages, long RoleId, long AppRoleSettingId, long StageId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(AppRoleSetting.Property.RoleId.ToString(), RoleId);
            // Stage settings match the given StageId; app-level settings are stored with Stage_Id
            // 0, so the StageId argument is ignored in that branch.
            if (Stages)
            {
                exp &= Exp.Eq(nameof(AppRoleSetting.Property.Stage_Id), StageId);
                exp &= Exp.Eq(nameof(AppRoleSetting.Property.AppPermissionId), AppRoleSettingId);
            }
            else
            {
                exp &= Exp.Eq(nameof(AppRoleSetting.Property.Stage_Id), 0);
                exp &= Exp.Eq(nameof(AppRoleSetting.Property.AppPermissionId), AppRoleSettingId);
            }

            request.Filter(exp);
            return await GetSingleAsync<AppRoleSetting>(request);
        }

        public async Task<SelectResponse<List<AppPermission>>> GetAppPermissionsAsync(SelectRequest request, long InstalledAppId, bool Stages, long RoleId)
        {
            Exp exp = request.Filter();

            exp &= Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), InstalledAppId);
            // Stages true keeps permissions whose StageId is non-zero; false keeps only app-level
            // permissions, whose StageId is zero.
            if (Stages)
                exp &= !Exp.Eq(AppPermission.Property.StageId.ToString(), 0);
            else
                exp &= Exp.Eq(AppPermission.Property.StageId.ToString(), 0);

            request.Filter(exp);

            return await GetListAsync<AppPermission>(request);
        }
        [SelectMethod(ApiName = "get apppermissions", Description = "to get apppermissions by installedappid", UniqueName = "ellano_navigation_apps_getapppermissionsbyinstalledappid", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "getapppermissions", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<AppPermission>>> GetAppPermissionsAsync(SelectRequest request, long InstalledAppId)
        {
            Exp exp = Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), InstalledAppId);
            // The caller's filter, if any, is AND-ed in; AppPermissionAutoCompleteAsync uses this
            // to add its name match.
            exp = request.Filter() == null ? exp : request.Filter() & exp;

            request.Filter(exp);
            return await GetListAsync<AppPermission>(request);
        }
        [SelectMethod(ApiName = "get app permission by system name", Description = "to get app permissions by installedappid and systemname", UniqueName = "ellano_navigation_apps_getapp permissionbyinstalledappidandsystemname", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "getapppermissions", ParamName1 = "installedappid", ParamName2 = "systemname")]
        public async Task<SelectResponse<AppPermission>> GetAppPermissionBySystemNameAsync(SelectRequest request, long installedappid, string systemname)
        {
            Exp exp = request.Filter();

            // An installedappid of 0 drops the app condition, so the system name is matched across
            // all installed apps.
            if (installedappid != 0)
                exp &= Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), installedappid);
            // The system name is compared with EqString, while GetAppPermissionAsync compares the
            // setting name with Eq.
            exp &= Exp.EqString(AppPermission.Property.SystemName.ToString(), systemname);

            request.Filter(exp);
            return await GetSingleAsync<AppPermission>(request);
        }

        public async Task<SelectResponse<AppPermission>> GetAppPermissionBySystemNameAsync(SelectRequest request, string systemname)
        {
            // Has no app condition at all, so the result depends only on the system name and any
            // filter already on the request.
            Exp exp = request.Filter();

            exp &= Exp.EqString(AppPermission.Property.SystemName.ToString(), systemname);

            request.Filter(exp);
            return await GetSingleAsync<AppPermission>(request);
        }
        public async Task<SelectResponse<AppPermission>> GetAppPermissionAsync(SelectRequest request, long installedappid, string settingname)
        {
            Exp exp = request.Filter();

            exp &= Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), installedappid);
            // Matches on the setting name within one installed app and returns a single
            // permission.
            exp &= Exp.Eq(AppPermission.Property.SettingName.ToString(), settingname);
            request.Filter(exp);
            return await GetSingleAsync<AppPermission>(request);
        }

        #endregion

        #region AutoComplete
        [SelectMethod(ApiName = "Get App Permissions", AppName = "platform", ModuleName = "apps", UniqueName = "ellano_navigation_apps_apppermissionautocomplete_autocomplete", Description = "To Get App Permissions for auto complete", MethodName = "apppermissionautocomplete", ParamName1 = "installedappid", ParamName2 = "term", ParamName3 = "authtoken", PackageName = "ellano")]
        public async Task<SelectResponse<List<Option>>> AppPermissionAutoCompleteAsync(SelectRequest srequest, long InstalledAppId, string term, string authtoken)
        {

            // Empty terms and the literal "undefined" add no name filter, so every permission of
            // the app is returned.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();

                // The Like match on SettingName is applied before GetAppPermissionsAsync, which
                // then combines it with the installed-app condition.
                exp &= Exp.Like(AppPermission.Property.SettingName.ToString(), term);
                srequest.Filter(exp);
            }
            SelectResponse<List<AppPermission>> data = await GetAppPermissionsAsync(srequest, InstalledAppId);
            List<Option> options = new List<Option>();
            // Each option uses SettingName for both its first two values and the permission id as
            // a string for the third.
            if (data.Result.Count() > 0) options = data.Result.Select(obj => new Option(obj.SettingName, obj.SettingName, obj.AppPermissionId.ToString())).ToList();
            else
            {
                // A single placeholder with value "0" is returned when nothing matches, so
                // TotalRecords is 1 rather than 0 in that case.
                options.Add(new Option("No Data found", "", "0"));
            }
            return new SelectResponse<List<Option>> {Result= options, TotalRecords = options.Count };
        }

        #endregion
    }
}
