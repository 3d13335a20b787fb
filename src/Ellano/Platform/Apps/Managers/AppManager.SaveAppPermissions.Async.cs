/*
 * Imports role, stage, portlet and widget access settings for installed apps from a list of
 * permission entries. One select request is built from the caller's request. Apps, stages,
 * permission definitions, roles, portlets and widgets are loaded up front through it, and the
 * per-entry loop then only looks records up in these in-memory lists by title and name. For each
 * matched app the work runs in a fixed order: app role settings, then stage permissions, then
 * portlet permissions with their portlet stages and nested widgets. In each section that is
 * imported, the child rows for a parent are deleted before new rows are written, so the import
 * replaces stored settings rather than adding to them. Failures along the way become text
 * messages, which are folded into one newline-separated result.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Requests;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Requests;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using AppPermission = Ellano.Platform.Apps.Infos.AppPermission;
using Stage = Ellano.Platform.Apps.Infos.Stage;
using InstalledApp = Ellano.Platform.Apps.Infos.InstalledApp;
using StageRole = Ellano.Platform.Apps.Requests.StageRole;

namespace Ellano.Platform.Apps.Managers;
internal partial class AppManager
{
    /// <summary>
    /// Imports access settings for each entry in Permissions. Each entry is matched to an
    /// installed app by title. Every entry runs in its own transaction, so one app's work is
    /// committed apart from the others. Problems found along the way are collected as text rather
    /// than stopping the import. Only an exception stops the run, and it rolls back just the
    /// current app. Apps handled in earlier passes stay committed. The result is Info with the
    /// collected problems, or None with a success message when there were none.
    /// </summary>
    public virtual async Task<ActionResponse<string>> SaveAppPermissionsAsync(ActionRequest request, List<Permissions.Providers.Permissions> Permissions)
    {
        // layoutManager is resolved from the dependency container here and serves the portlet
        // reads and the portlet role and portlet stage saves. Widget reads and writes go through
        // the _layoutManager field instead. The code keeps the two references apart, so changing
        // one of these calls does not move the others.
        var layoutManager = DependencyConfig.Resolve<IPortletManager>();
        // portletInfo, widgetInfo and appInfo live outside the loop and are reset before each
        // lookup, so a match left over from an earlier entry, portlet or widget cannot carry into
        // the next one. permissionResponse holds the result of whichever delete, update or widget
        // call last assigned it, and each status check reads that latest value.
        var portletInfo = default(Themes.Infos.Portlet);
        var widgetInfo = default(Themes.Infos.PortletWidget);
        var appInfo = default(InstalledApp);
        var permissionResponse = new ActionResponse();

        // One select request derived from the caller's request is reused for every fetch below.
        // Filter is called on it before each fetch except the first, so the installed apps are
        // read before any filter is set here.
        var selectRequest = SelectRequest.FromRequest(request);
        // Everything the loop matches against is loaded once, before any entry is handled. Records
        // added to the stores while the loop runs are not seen by these lookups.
        var installedApps = await GetInstalledAppsAsync(selectRequest);

        var statusErrors = new List<string>();
        var statusResponse = "";
        // With no installed apps nothing can be matched, so the method returns an Error before any
        // transaction opens and before the Permissions list is read at all.
        if (installedApps.Result.Count == 0)
        {
            return new ActionResponse<string> { Message = "App Infos doesn't exists", Status = ResponseStatus.Error };
        }

        //Get App Stage
        var stageIds = installedApps.Result.Where(w => w.EnableStage).Select(s => s.InstalledAppId).ToList();
        // Only apps with EnableStage contribute ids here. Stages are therefore fetched only for
        // stage-enabled apps.
        selectRequest.Filter(Exp.In(nameof(Infos.Stage.Property.InstalledAppId), stageIds));
        // stagesResponse is the only source for stage lookups in the stage, portlet-stage and
        // widget-stage sections. Each lookup matches on both InstalledAppId and StageName, so two
        // apps can use the same stage name without their stages being mixed up.
        var stagesResponse = await _stageManager.GetStagesAsync(selectRequest);

        //Get App Permissions
        selectRequest.Filter(Exp.In(nameof(AppPermission.Property.InstalledAppId), installedApps.Result.Select(s => s.InstalledAppId).ToList()));
        // App permission definitions are loaded for all installed apps, and each imported role
        // setting must name one of the definitions that belongs to its app. An empty result stops
        // the whole import with an Error, even when no entry carries any role settings.
        var appPermissionsResponse = await GetAppPermissionsAsync(selectRequest);

        if (appPermissionsResponse.Result.Count == 0)
        {
            return new ActionResponse<string> { Message = "AppPermission Infos doesn't exists", Status = ResponseStatus.Error };
        }

        // Roles are loaded once for the whole run, using the same selectRequest that was just
        // filtered for app permissions. Every role name in the import, whether for app settings,
        // stage roles, default stage roles, portlet roles or widget roles, is resolved against
        // this one list with ==, which for strings is a case-sensitive comparison.
        var rolesResponse = await _identityManager.GetRolesAsync(selectRequest);
        // An empty role list is turned into null so that the check below can return an Error. From
        // this point on roles is never null, so the null tests in the role lookups further down
        // always pass.
        var roles = rolesResponse.Result.Count > default(int) ? rolesResponse.Result : null;

        if (roles == null)
        {
            return new ActionResponse<string> { Message = "Role Infos doesn't exists", Status = ResponseStatus.Error };
        }

        // Portlets are fetched for every installed app, with or without stages. An app without
        // portlets takes the "Portlet Infos doesn't exists" path.
        selectRequest.Filter(Exp.In(nameof(Themes.Infos.Portlet.Property.InstalledAppId), installedApps.Result.Select(s => s.InstalledAppId).ToList()));
        // Portlets are matched later on both InstalledAppId and PortletName, so portlets with the
        // same name under different apps stay apart.
        var portletsResponse = await layoutManager.GetPortletsAsync(selectRequest);

        // Widgets use the same app id set as portlets. The widget section is reached only for
        // portlets that belong to those apps.
        selectRequest.Filter(Exp.In(nameof(Themes.Infos.PortletWidget.Property.InstalledAppId), installedApps.Result.Select(s => s.InstalledAppId).ToList()));
        // Widgets are matched later on InstalledAppId, WidgetName and PortletId together.
        var widgetsResponse = await _layoutManager.GetPortletWidgetsAsync(selectRequest);

        // Entries are handled in list order, each inside its own transaction that the using block
        // disposes at the end of the iteration. Two entries with the same AppTitle are both
        // processed. Each section clears its rows before it writes, so for any section that both
        // entries carry, the later entry's data is what remains.
        for (int i = 0; i < Permissions.Count; i++)
        {
            // The commit and rollback calls below run only when transaction.StartedLocal is true.
            // When it is false, this method issues neither call for the entry.
            using (var transaction = await request.BeginTransactionAsync(nameof(SaveAppPermissionsAsync)))
            {
                try
                {
                    var permissionsObj = Permissions[i];
                    appInfo = null;
                    // The title is compared with ==, so a title in different case finds no app.
                    // When several installed apps share a title, FirstOrDefault picks the first
                    // one in load order. An entry with no match skips every section and yields
                    // only the "App doesn't exists" message.
                    if (installedApps.Result.Count > default(int) && installedApps.Result.Any(x => x.AppTitle == permissionsObj.AppTitle))
                    {
                        appInfo = installedApps.Result.Where(w => w.AppTitle == permissionsObj.AppTitle).FirstOrDefault();
                    }
                    // Messages for this entry are gathered here and later joined into a single
                    // statusErrors line. Each entry therefore adds at most one line before the
                    // final split on commas.
                    List<string> appSpecificStatus = new List<string>(); //To store specific Error in app level

                    if (appInfo != null)
                    {
                        #region App Rolesettings

                        // An empty AppRolesettings list leaves the app's stored role settings
                        // untouched, because the delete below runs only inside this branch.
                        if (permissionsObj.AppRolesettings.Count > default(int))
                        {
                            var appRoleSettings = permissionsObj.AppRolesettings;

                            if (appPermissionsResponse.Result.Count == default(int))
                            {
                                appSpecificStatus.Add($"Error in App Rolesettings for {appInfo.AppTitle}:- Role Settings doesn't exists for {appInfo.AppTitle} - app");
                            }
                            else
                            {
                                // All rows in ellanopermissions_approlesettings whose refid equals
                                // this app's InstalledAppId are removed first, so after the import
                                // any setting that was not listed is gone. If the delete reports
                                // Error, no setting is written for this app, but the entry still
                                // goes on to the stage and portlet sections.
                                var options = new EntityOptions()
                                {
                                    TableName = "ellanopermissions_approlesettings",
                                    PkColumn = "refid",
                                    Id = appInfo.InstalledAppId
                                };

                                //To Delete Appsettins for app 
                                permissionResponse = await _repository.DeleteAsync(request, options);

                                if (permissionResponse.Status == ResponseStatus.Error)
                                {
                                    appSpecificStatus.Add($"App Role Settings Deletion Failed in  {appInfo.AppTitle} - app ");
                                }
                                else
                                {
                                    // Each imported setting is handled on its own. A missing
                                    // definition, a missing role or a failed save adds a message,
                                    // and the loop moves on to the next setting, so some settings
                                    // can be saved while others are not. For example, with
                                    // settings A and B where B names an unknown role, A is saved
                                    // and a single message about B's role is added.
                                    for (int appSetIndex = 0; appSetIndex < appRoleSettings.Count; appSetIndex++)
                                    {
                                        var appPermissionInfo = default(AppPermission);
                                        var roleInfo = default(Membership.Infos.Role);
                                        // A definition must belong to this app and carry the same
                                        // SettingName. Matching on that pair keeps a setting of
                                        // the same name on another app from being picked.
                                        if (appPermissionsResponse.Result.Count > default(int) && appPermissionsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.SettingName == appRoleSettings[appSetIndex].SettingName))
                                        {
                                            appPermissionInfo = appPermissionsResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.SettingName == appRoleSettings[appSetIndex].SettingName).FirstOrDefault()!;
                                        }

                                        if (appPermissionInfo == null)
                                        {
                                            appSpecificStatus.Add($"Error in App Rolesettings for {appInfo.AppTitle}:- {appRoleSettings[appSetIndex].SettingName} Role Setting doesn't exists");
                                        }
                                        else
                                        {
                                            if (roles is not null && roles.Count > default(int) && roles.Any(x => x.RoleName == appRoleSettings[appSetIndex].RoleName))
                                            {
                                                roleInfo = roles.Where(w => w.RoleName == appRoleSettings[appSetIndex].RoleName).FirstOrDefault();
                                            }

                                            if (roleInfo == null)
                                            {
                                                appSpecificStatus.Add($"Error in App Rolesettings for {appInfo.AppTitle}:-{appRoleSettings[appSetIndex].RoleName} - Role doesn't exist for {appRoleSettings[appSetIndex].SettingName} - RoleSetting");
                                            }
                                            else
                                            {
                                                // RefId is set to InstalledAppId, the same value the
                                                // earlier delete matched against refid, and RefGuid
                                                // carries the app's VersionGuid. AppPermissionId
                                                // links the row to the definition found above, and
                                                // RoleId links it to the role matched by name.
                                                var appRoleSetting = new AppRoleSetting
                                                {
                                                    SettingName = appRoleSettings[appSetIndex].SettingName,
                                                    SettingValue = appRoleSettings[appSetIndex].SettingValue,
                                                    RoleId = roleInfo.RoleId,
                                                    AppPermissionId = appPermissionInfo.AppPermissionId,
                                                    RefGuid = appInfo.VersionGuid,
                                                    RefId = appInfo.InstalledAppId
                                                };
                                                // A failed save adds a message naming both the
                                                // setting and the role. The settings after it are
                                                // still attempted.
                                                var appRoleSettingResponse = await _identityManager.SaveAppRoleSettingAsync(request, appRoleSetting);

                                                if (appRoleSettingResponse.Status == ResponseStatus.Error)
                                                {
                                                    appSpecificStatus.Add($"Error in App Rolesettings for {appInfo.AppTitle}:- Saving failed for {appRoleSettings[appSetIndex].SettingName} - RoleSetting and {appRoleSettings[appSetIndex].RoleName} Role ");
                                                }

                                            }
                                        }
                                    }
                                }

                            }

                        }

                        #endregion App Rolesettings

                        #region Stage_Permissions_Section

                        // Stage permissions are applied only to apps with EnableStage set. For an
                        // app without it, any StagePermissions in the entry are skipped and no
                        // message is added.
                        if (appInfo.EnableStage && permissionsObj.StagePermissions.Count > default(int))
                        {
                            var stagePermissions = permissionsObj.StagePermissions;
                            // When stagesResponse holds no stage for this app, one message covers
                            // the whole stage list and no stage is touched.
                            if (stagesResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId))
                            {
                                for (int stageIndex = 0; stageIndex < stagePermissions.Count; stageIndex++)
                                {
                                    //TO Find Stage Info
                                    var stageInfo = default(Stage);
                                    // Each stage entry is matched by app id and StageName. A name
                                    // that does not match adds a message in the else branch
                                    // further down, and the remaining stages still go on.
                                    if (stagesResponse.Result.Count > default(int) && stagesResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.StageName == stagePermissions[stageIndex].StageName))
                                    {
                                        stageInfo = stagesResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.StageName == stagePermissions[stageIndex].StageName).FirstOrDefault();
                                    }

                                    if (stageInfo != null)
                                    {

                                        // The three flags from the import are written straight to
                                        // the ellano_stages row chosen by StageId, before any of
                                        // the stage's role tables are changed.
                                        var parameters = new Dictionary<string, object>();
                                        parameters.Add("viewall", stagePermissions[stageIndex].ViewAll);
                                        parameters.Add("changeall", stagePermissions[stageIndex].ChangeAll);
                                        parameters.Add("defaultforall", stagePermissions[stageIndex].DefaultForAll);

                                        //Update Stage Info
                                        var query = new Update("ellano_stages")
                                        .Values(parameters)
                                        .Where(Exp.Eq(nameof(Infos.Stage.Property.StageId), stageInfo.StageId));
                                        //To Update Stage Info
                                        permissionResponse = await _repository.ExecuteAsync(request, query);

                                        // The stage's analytics filter is found through the
                                        // stage's VersionGuid. When no filter is returned, the
                                        // filter update, the filter-role delete and every
                                        // filter-role write for this stage are skipped, while the
                                        // stage roles are still replaced.
                                        var filterResponse = await _filterManager.GetFilterAsync(selectRequest, stageInfo.VersionGuid);

                                        //To Update Filter Info
                                        if (filterResponse.Result is not null)
                                        {
                                            // The filter's viewall column is set to the stage's
                                            // ViewAll value, so the filter follows the stage's
                                            // view-all flag.
                                            var filterquery = new Update("ellanoanalytics_filters")
                                                                .Value("viewall", stagePermissions[stageIndex].ViewAll)
                                                                .Where(Exp.Eq(nameof(Analytics.Infos.Filter.Property.FilterId), filterResponse.Result.FilterId));

                                            permissionResponse = await _repository.ExecuteAsync(request, filterquery);

                                            //To Delete Filter Roles
                                            var filterRoleoptions = new EntityOptions()
                                            {
                                                TableName = "ellanoanalytics_filterroles",
                                                PkColumn = "filter_id",
                                                Id = filterResponse.Result.FilterId
                                            };

                                            // Filter roles are cleared here so that the stage-role
                                            // loop can add them again. A role that loses view
                                            // access on the stage therefore also loses its filter
                                            // role.
                                            permissionResponse = await _repository.DeleteAsync(request, filterRoleoptions);

                                            if (permissionResponse.Status == ResponseStatus.Error)
                                            {
                                                appSpecificStatus.Add($"Filter roles Deletion Failed in - app {appInfo.AppTitle} for {filterResponse.Result.FilterName} filter");
                                                // continue moves on to the next stage entry. For
                                                // this stage the stage roles and default stage roles
                                                // stay as they were, while the stage flags and the
                                                // filter's viewall value already written remain in
                                                // the transaction.
                                                continue;
                                            }


                                        }


                                        //To Delete Stage Roles
                                        var options1 = new EntityOptions()
                                        {
                                            TableName = "ellano_stageroles",
                                            PkColumn = "stageid",
                                            Id = stageInfo.StageId
                                        };

                                        // Stage roles for this stage are removed before the new
                                        // ones are saved.
                                        permissionResponse = await _repository.DeleteAsync(request, options1);

                                        if (permissionResponse.Status == ResponseStatus.Error)
                                        {
                                            appSpecificStatus.Add($"Stage roles Deletion Failed in - app {appInfo.AppTitle} for {stageInfo.StageName} stage");
                                            // As with the filter-role delete, a failure skips this
                                            // stage's role and default-role writes but keeps its
                                            // updated flags.
                                            continue;
                                        }

                                        // When StageRoles is empty the stage ends up with no stage
                                        // roles and, if it has a filter, no filter roles, because
                                        // both were cleared above.
                                        if (stagePermissions[stageIndex].StageRoles.Count > default(int))
                                        {
                                            var stageRoles = stagePermissions[stageIndex].StageRoles;

                                            for (int stageRoleIndex = 0; stageRoleIndex < stageRoles.Count; stageRoleIndex++)
                                            {
                                                //To Find Role Info
                                                var roleInfo = default(Membership.Infos.Role);
                                                // The role is looked up by name in the list loaded
                                                // at the start of the run, not read again per stage.
                                                if (roles is not null && roles.Count > default(int) && roles.Any(x => x.RoleName == stageRoles[stageRoleIndex].RoleName))
                                                {
                                                    roleInfo = roles.Where(w => w.RoleName == stageRoles[stageRoleIndex].RoleName).FirstOrDefault();
                                                }

                                                // An unknown role name skips only that role; the
                                                // other roles for the stage are still saved.
                                                if (roleInfo == null)
                                                {
                                                    appSpecificStatus.Add($"Error in Stage roles for {appInfo.AppTitle}:- {stageRoles[stageRoleIndex].RoleName} - role doesn't exist in {stageInfo.StageName} - stage");

                                                    continue;
                                                }

                                                if (roleInfo != null && stageInfo != null)
                                                {
                                                    //To Save Stage Role Info
                                                    var stageRole = new StageRole
                                                    {
                                                        StageId = stageInfo.StageId,
                                                        RoleId = roleInfo.RoleId,
                                                        ViewStage = stageRoles[stageRoleIndex].ViewStage,
                                                        ChangeStage = stageRoles[stageRoleIndex].ChangeStage,
                                                        ExcludeChangeRole = stageRoles[stageRoleIndex].ExcludeChangeRole,
                                                        ExcludeViewRole = stageRoles[stageRoleIndex].ExcludeViewRole,
                                                        StageRoleId = default(int),
                                                        RemoteId = stageRoles[stageRoleIndex].RemoteId
                                                    };

                                                    // Each stage role is saved with StageRoleId 0 and
                                                    // the view, change and exclude flags from the
                                                    // import, and RemoteId is passed through as given. A
                                                    // failed save uses continue, so no filter role is
                                                    // written for that role.
                                                    var stageRoleResponse = await _stageManager.SaveStageRoleAsync(request, stageRole);

                                                    if (stageRoleResponse.Status == ResponseStatus.Error)
                                                    {
                                                        appSpecificStatus.Add($"Error in Stage Roles for {appInfo.AppTitle} :- Saving failed  for {stagePermissions[stageIndex].StageName} - stage and {stageRoles[stageRoleIndex].RoleName} - role");
                                                        continue;
                                                    }

                                                    //TO Update Filter Role
                                                    if ((stageRoles[stageRoleIndex].ViewStage || stageRoles[stageRoleIndex].ExcludeViewRole) && filterResponse.Result is not null)
                                                    {
                                                        // A filter role is written only when the stage role
                                                        // has ViewStage or ExcludeViewRole set and the stage
                                                        // has a filter. For example, a role with both flags
                                                        // false gets a stage role but no filter role, and
                                                        // since the filter roles were cleared above it has
                                                        // none afterwards.
                                                        var filterRole = new FilterRole
                                                        {
                                                            RoleId = roleInfo.RoleId,
                                                            Filter_Id = filterResponse.Result.FilterId,
                                                            ViewFilter = stageRoles[stageRoleIndex].ViewStage,
                                                            ExcludeViewFilter = stageRoles[stageRoleIndex].ExcludeViewRole
                                                        };

                                                        var response = await _filterManager.AddRoleToFilterAsync(request, filterRole, true);

                                                        // A failed filter-role save adds a message, and the
                                                        // loop still goes on to the next stage role.
                                                        if (response.Status == ResponseStatus.Error)
                                                        {
                                                            appSpecificStatus.Add($"Error in Filter Roles for {appInfo.AppTitle} :- Saving failed for {stagePermissions[stageIndex].StageName} - filter and {stageRoles[stageRoleIndex].RoleName} - role");
                                                        }

                                                    }

                                                }

                                            }

                                        }

                                        //TO Delete Stage Default Roles
                                        var options2 = new EntityOptions()
                                        {
                                            TableName = "ellano_defaultstageroles",
                                            PkColumn = "stageid",
                                            Id = stageInfo.StageId
                                        };
                                        // Default stage roles are cleared only after the stage
                                        // roles have been written. If this delete fails, continue
                                        // keeps the old default roles and moves on to the next
                                        // stage, while the new stage roles stay in place.
                                        permissionResponse = await _repository.DeleteAsync(request, options2);

                                        if (permissionResponse.Status == ResponseStatus.Error)
                                        {
                                            appSpecificStatus.Add($"Defaultstage roles Deletion Failed in - app :- {appInfo.AppTitle} for {stageInfo.StageName} - stage");
                                            continue;
                                        }

                                        // An empty DefaultStageRoles list leaves the stage with no
                                        // default roles after the delete above.
                                        if (stagePermissions[stageIndex].DefaultStageRoles.Count > default(int))
                                        {
                                            var defaultStageRoles = stagePermissions[stageIndex].DefaultStageRoles;

                                            //To Save Default Stage Roles
                                            for (int stageRoleIndex = 0; stageRoleIndex < defaultStageRoles.Count; stageRoleIndex++)
                                            {
                                                // The default role is looked up in the same role
                                                // list by RoleName, and an unknown name skips just
                                                // that entry.
                                                var roleInfo = default(Membership.Infos.Role);
                                                if (roles is not null && roles.Count > default(int) && roles.Any(x => x.RoleName == defaultStageRoles[stageRoleIndex].RoleName))
                                                {
                                                    roleInfo = roles.Where(w => w.RoleName == defaultStageRoles[stageRoleIndex].RoleName).FirstOrDefault();
                                                }

                                                if (roleInfo == null)
                                                {
                                                    appSpecificStatus.Add($"Error in Default Stage roles for {appInfo.AppTitle} :- {defaultStageRoles[stageRoleIndex].RoleName} - role doesn't exist in {stageInfo.StageName} - stage");
                                                    continue;
                                                }

                                                if (roleInfo != null)
                                                {
                                                    //To Save Default Stage Role Info
                                                    var defaultRole = new DefaultStageRoleProperties
                                                    {
                                                        StageId = stageInfo.StageId,
                                                        RoleId = roleInfo.RoleId,
                                                        IsExclude = defaultStageRoles[stageRoleIndex].IsExclude,
                                                        Status = 1
                                                    };
                                                    // Each default stage role is created with Status 1
                                                    // and the IsExclude flag from the import, and the
                                                    // call also receives the app's InstalledAppId. The
                                                    // failure message takes its stage name from the
                                                    // default role entry itself rather than from the
                                                    // matched stage.
                                                    var response = await _stageManager.CreateDefaultStageRoleAsync(request, appInfo.InstalledAppId, defaultRole);

                                                    if (response.Status == ResponseStatus.Error)
                                                    {
                                                        appSpecificStatus.Add($"Error in  default Stage Roles  for {appInfo.AppTitle} :- Saving failed in CreateDefaultStageRoleAsync for {defaultStageRoles[stageRoleIndex].StageName} - stage and {roleInfo.RoleName} - role");
                                                    }

                                                }

                                            }
                                        }

                                    }
                                    else
                                    {
                                        // This message covers a single stage entry whose name
                                        // matched none of the app's loaded stages.
                                        appSpecificStatus.Add($"Error in Stage Permissions for {appInfo.AppTitle} :- {stagePermissions[stageIndex].StageName} - stage doesn't exist");
                                    }
                                }
                            }
                            else
                            {
                                // Reached when the app has stage permissions in the import but
                                // none of its stages were loaded.
                                appSpecificStatus.Add($"Error in Stage Permissions for {appInfo.AppTitle} :- Stages doesn't exists");
                            }

                        }


                        #endregion Stage_Permissions_Section

                        #region Portlet_Section

                        // Unlike the stage section, portlet permissions are not gated on
                        // EnableStage here; only their stage parts are.
                        if (appInfo != null && permissionsObj.PortletPermissions.Count > default(int))
                        {
                            // Portlet entries are read from the import in order. The matching
                            // portlets come from the list loaded before the loop.
                            var portletPermissions = permissionsObj.PortletPermissions;

                            if (portletsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId))
                            {

                                // Each portlet entry is matched by app id and PortletName. For a
                                // match, the flags are updated first, then roles, portlet stages
                                // and widgets follow in that order. An unmatched name adds one
                                // message and moves on to the next portlet.
                                for (int portletIndex = 0; portletIndex < portletPermissions.Count; portletIndex++)
                                {

                                    portletInfo = null;
                                    if (portletsResponse.Result.Count > default(int) && portletsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.PortletName == portletPermissions[portletIndex].PortletName))
                                    {
                                        portletInfo = portletsResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.PortletName == portletPermissions[portletIndex].PortletName).FirstOrDefault();
                                    }
                                    if (portletInfo != null)
                                    {

                                        // ismandatory and viewallstages are written to the
                                        // ellano_portlets row chosen by PortletId. These flags are
                                        // set even if the role delete that follows fails.
                                        var parameters = new Dictionary<string, object>();
                                        parameters.Add("ismandatory", portletPermissions[portletIndex].IsMandatory);
                                        parameters.Add("viewallstages", portletPermissions[portletIndex].ViewAllStages);


                                        var query = new Update("ellano_portlets")
                                        .Values(parameters)
                                        .Where(Exp.Eq(nameof(Themes.Infos.Portlet.Property.PortletId), portletInfo.PortletId));

                                        permissionResponse = await _repository.ExecuteAsync(request, query);


                                        var options1 = new EntityOptions()
                                        {
                                            TableName = "ellano_portletroles",
                                            PkColumn = "portletid",
                                            Id = portletInfo.PortletId
                                        };

                                        // All portlet roles for this portlet are removed first. If
                                        // that fails, a message is added and no new roles are
                                        // saved. Unlike the stage section there is no continue
                                        // here, so the portlet's stages and widgets are still
                                        // processed.
                                        permissionResponse = await _repository.DeleteAsync(request, options1);

                                        if (permissionResponse.Status == ResponseStatus.Error)
                                        {
                                            appSpecificStatus.Add($"Portlet roles Deletion Failed for - app {appInfo.AppTitle} and portlet {portletInfo.PortletName}");
                                        }
                                        else if (portletPermissions[portletIndex].PortletRoles.Count > default(int))
                                        {
                                            var portletRoles = portletPermissions[portletIndex].PortletRoles;

                                            for (int portletRoleIndex = 0; portletRoleIndex < portletRoles.Count; portletRoleIndex++)
                                            {
                                                var roleInfo = default(Membership.Infos.Role);
                                                if (roles is not null && roles.Count > default(int) && roles.Any(x => x.RoleName == portletRoles[portletRoleIndex].RoleName))
                                                {
                                                    roleInfo = roles.Where(w => w.RoleName == portletRoles[portletRoleIndex].RoleName).FirstOrDefault();
                                                }

                                                // A matched role is saved, and a missing one adds a
                                                // message naming the role and the portlet. Neither
                                                // outcome stops the remaining roles.
                                                if (roleInfo != null)
                                                {
                                                    //To Save Portlet Role Info
                                                    var portletRole = new PortletRole
                                                    {
                                                        PortletId = portletInfo.PortletId,
                                                        RoleId = roleInfo.RoleId,
                                                        IsExclude = portletRoles[portletRoleIndex].IsExclude,
                                                        PortletRoleId = default(int),
                                                    };

                                                    // Portlet roles are saved through layoutManager with
                                                    // PortletRoleId 0 and the IsExclude flag from the
                                                    // import.
                                                    var portletRoleResponse = await layoutManager.SavePortletRoleAsync(request, portletRole);

                                                    if (portletRoleResponse.Status == ResponseStatus.Error)
                                                    {
                                                        appSpecificStatus.Add($"Error in Portlet Roles for {appInfo.AppTitle} :- Saving failed for {portletInfo.PortletName} portlet and {portletRoles[portletRoleIndex].RoleName}role");
                                                    }
                                                }
                                                else
                                                {
                                                    appSpecificStatus.Add($"Error in Portlet Roles for {appInfo.AppTitle} :- {portletRoles[portletRoleIndex].RoleName} role doesn't exist for {portletInfo.PortletName}portlet");
                                                }
                                            }
                                        }


                                        // Portlet stages are cleared only for stage-enabled apps.
                                        // For other apps any PortletStages in the import are
                                        // ignored without a message.
                                        if (appInfo.EnableStage)
                                        {
                                            var options2 = new EntityOptions()
                                            {
                                                TableName = "ellano_portletstages",
                                                PkColumn = "portletid",
                                                Id = portletInfo.PortletId
                                            };

                                            permissionResponse = await _repository.DeleteAsync(request, options2);

                                            if (permissionResponse.Status == ResponseStatus.Error)
                                            {
                                                appSpecificStatus.Add($"portlet stages Deletion Failed for - app {appInfo.AppTitle} and portlet {portletInfo.PortletName}");
                                            }

                                        }

                                        // For a stage-enabled app, permissionResponse here holds
                                        // the result of the portlet-stage delete just above, so a
                                        // failed delete skips writing new portlet stages. The
                                        // condition also needs a non-empty PortletStages list, and
                                        // an empty list leaves the portlet with no stages after
                                        // the delete.
                                        if (appInfo.EnableStage && permissionResponse.Status != ResponseStatus.Error && portletPermissions[portletIndex].PortletStages.Count > default(int))
                                        {
                                            var portletStages = portletPermissions[portletIndex].PortletStages;

                                            for (int portletStageIndex = 0; portletStageIndex < portletStages.Count; portletStageIndex++)
                                            {
                                                //TO Find Stage Info
                                                var stageInfo = default(Stage);
                                                // Stages are matched by app id and StageName in the
                                                // preloaded stage list, the same way the stage
                                                // section matches them.
                                                if (stagesResponse.Result.Count > default(int) && stagesResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.StageName == portletStages[portletStageIndex].StageName))
                                                {
                                                    stageInfo = stagesResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.StageName == portletStages[portletStageIndex].StageName).FirstOrDefault();
                                                }

                                                if (stageInfo != null)
                                                {
                                                    //To Save Portlet Stage Info
                                                    var portletStage = new Themes.Requests.PortletStage
                                                    {
                                                        Portlet_StageId = stageInfo.StageId,
                                                        PortletId = portletInfo.PortletId,
                                                        Status = true,
                                                        PortletStageId = default(int)
                                                    };

                                                    // Each matched stage is linked with Status true and
                                                    // PortletStageId 0, and Portlet_StageId carries the
                                                    // stage's StageId. A stage name that does not match
                                                    // adds a message, and the loop goes on.
                                                    var porletStageResponse = await layoutManager.SavePortletStageAsync(request, portletStage);

                                                    if (porletStageResponse.Status == ResponseStatus.Error)
                                                    {
                                                        appSpecificStatus.Add($"Error in Portlet Stages for {appInfo.AppTitle} :- Saving failed for {portletInfo.PortletName} - portlet and {stageInfo.StageName} - stage");
                                                    }

                                                }
                                                else
                                                {
                                                    appSpecificStatus.Add($"Error in Portlet Stages  for {appInfo.AppTitle} :- {portletStages[portletStageIndex].StageName} - stage doesn't exist for {portletInfo.PortletName} - portlet");
                                                }
                                            }
                                        }

                                        //Widget Section
                                        if (portletPermissions[portletIndex].WidgetPermissions.Count > default(int))
                                        {
                                            // Widget permissions are processed for every matched
                                            // portlet, whatever happened to its roles and stages.
                                            var widgetPermissions = portletPermissions[portletIndex].WidgetPermissions;

                                            // When no widget at all is loaded for this app, one
                                            // message covers this portlet's whole widget list.
                                            if (widgetsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId))
                                            {

                                                for (int widgetIndex = 0; widgetIndex < widgetPermissions.Count; widgetIndex++)
                                                {
                                                    // widgetInfo is reset for each widget entry so that
                                                    // a failed match leaves it null rather than holding
                                                    // the previous widget.
                                                    widgetInfo = default;
                                                    // A widget must match the app id, WidgetName and the
                                                    // current portlet's PortletId. The same widget name
                                                    // under another portlet is therefore not picked for
                                                    // this one.
                                                    if (widgetsResponse.Result.Count > default(int) && widgetsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.WidgetName == widgetPermissions[widgetIndex].WidgetName && x.PortletId == portletInfo.PortletId))
                                                        if (widgetsResponse.Result.Count > default(int) && widgetsResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.WidgetName == widgetPermissions[widgetIndex].WidgetName && x.PortletId == portletInfo.PortletId))
                                                        {
                                                            widgetInfo = widgetsResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.WidgetName == widgetPermissions[widgetIndex].WidgetName && w.PortletId == portletInfo.PortletId).FirstOrDefault();
                                                        }

                                                    // For a matched widget, the view-all setting for its
                                                    // stages is set through widgetInfo.WidgetId, while
                                                    // the viewable flag and both deletes below use
                                                    // PortletWidgetId, so the calls key on two different
                                                    // ids. A failure in either setter adds a message but
                                                    // does not stop the widget's role and stage work.
                                                    if (widgetInfo != null)
                                                    {

                                                        //TO Update ViewAll in Widget
                                                        permissionResponse = await _layoutManager.SetViewAllToWidgetStagesAsync(request, widgetInfo.WidgetId, widgetPermissions[widgetIndex].ViewAllStages);

                                                        if (permissionResponse.Status == ResponseStatus.Error)
                                                        {
                                                            appSpecificStatus.Add($"Error in Widget Permissions  for {appInfo.AppTitle} :-Saving failed in SetViewAllToWidgetStages for {widgetInfo.WidgetName} - widget ");
                                                        }


                                                        permissionResponse = await _layoutManager.SetWidgetAsViewableAsync(request, widgetInfo.PortletWidgetId, widgetPermissions[widgetIndex].ViewAll);

                                                        if (permissionResponse.Status == ResponseStatus.Error)
                                                        {
                                                            appSpecificStatus.Add($"Error in Widget Permissions  for {appInfo.AppTitle} :- Saving failed in SetWidgetAsViewable for {widgetInfo.WidgetName} - widget ");
                                                        }


                                                        //TO Delete Widget Roles
                                                        var widgetRoleoptions = new EntityOptions()
                                                        {
                                                            TableName = "ellano_widgetroles",
                                                            PkColumn = "portletwidgetid",
                                                            Id = widgetInfo.PortletWidgetId
                                                        };

                                                        // Widget roles are cleared by PortletWidgetId. A
                                                        // failed delete uses continue to move on to the next
                                                        // widget, so this widget's roles and stages stay as
                                                        // they were, apart from the two view settings
                                                        // already written.
                                                        permissionResponse = await _repository.DeleteAsync(request, widgetRoleoptions);

                                                        if (permissionResponse.Status == ResponseStatus.Error)
                                                        {
                                                            appSpecificStatus.Add($"widget roles Deletion Failed for  {appInfo.AppTitle} - app and {widgetInfo.WidgetName} - widget");

                                                            continue;
                                                        }
                                                        // Widget stages are cleared only for stage-enabled
                                                        // apps. If this delete fails, continue skips the
                                                        // rest of the widget, including saving its roles,
                                                        // which were already cleared above.
                                                        if (appInfo.EnableStage)
                                                        {
                                                            //Delete Widget Stages

                                                            var options2 = new EntityOptions()
                                                            {
                                                                TableName = "ellano_widgetstages",
                                                                PkColumn = "portletwidgetid",
                                                                Id = widgetInfo.PortletWidgetId
                                                            };

                                                            permissionResponse = await _repository.DeleteAsync(request, options2);

                                                            if (permissionResponse.Status == ResponseStatus.Error)
                                                            {
                                                                appSpecificStatus.Add($"widget stages Deletion Failed for - app {appInfo.AppTitle} and  widget {widgetInfo.WidgetName}");
                                                                continue;
                                                            }
                                                        }

                                                        // Roles are written before stages, and an empty
                                                        // WidgetRoles list leaves the widget with no roles.
                                                        if (widgetPermissions[widgetIndex].WidgetRoles.Count > default(int))
                                                        {
                                                            var widgetRoles = widgetPermissions[widgetIndex].WidgetRoles;

                                                            for (int widgetRoleIndex = 0; widgetRoleIndex < widgetRoles.Count; widgetRoleIndex++)
                                                            {
                                                                var roleInfo = default(Membership.Infos.Role);
                                                                if (roles is not null && roles.Count > default(int) && roles.Any(x => x.RoleName == widgetRoles[widgetRoleIndex].RoleName))
                                                                {
                                                                    roleInfo = roles.Where(w => w.RoleName == widgetRoles[widgetRoleIndex].RoleName).FirstOrDefault();
                                                                }

                                                                // Each widget role is written with WidgetRoleId 0
                                                                // and the IsExclude flag from the import. An unknown
                                                                // role and a failed save each add a message, and the
                                                                // loop continues.
                                                                if (roleInfo != null)
                                                                {
                                                                    //TO Save Widget Role
                                                                    var widgetRole = new WidgetRole
                                                                    {
                                                                        PortletWidgetId = widgetInfo.PortletWidgetId,
                                                                        RoleId = roleInfo.RoleId,
                                                                        IsExclude = widgetRoles[widgetRoleIndex].IsExclude,
                                                                        WidgetRoleId = default(int)
                                                                    };

                                                                    var widgetRoleResponse = await _layoutManager.SaveWidgetRoleAsync(request, widgetRole);

                                                                    if (widgetRoleResponse.Status == ResponseStatus.Error)
                                                                    {
                                                                        appSpecificStatus.Add($"Error in Widget Roles  for {appInfo.AppTitle}:- Saving failed in SaveWidgetRole for {widgetInfo.WidgetName} - widget and {widgetRoles[widgetRoleIndex].RoleName} - role ");
                                                                    }

                                                                }
                                                                else
                                                                {
                                                                    appSpecificStatus.Add($"Error in Widget Roles  for {appInfo.AppTitle} :- {widgetRoles[widgetRoleIndex].RoleName} - role doesn't exist for {widgetInfo.WidgetName} - widget");
                                                                }
                                                            }
                                                        }

                                                        //To save Widget Stage Info
                                                        if (appInfo.EnableStage && widgetPermissions[widgetIndex].WidgetStages.Count > default(int))
                                                        {
                                                            // Widget stages are written only for stage-enabled
                                                            // apps, which are also the only apps whose widget
                                                            // stages were cleared above.
                                                            var widgetStages = widgetPermissions[widgetIndex].WidgetStages;

                                                            for (int widgetStageIndex = 0; widgetStageIndex < widgetStages.Count; widgetStageIndex++)
                                                            {
                                                                //TO Find Stage Info
                                                                var stageInfo = default(Stage);
                                                                if (stagesResponse.Result.Count > default(int) && stagesResponse.Result.Any(x => x.InstalledAppId == appInfo.InstalledAppId && x.StageName == widgetStages[widgetStageIndex].StageName))
                                                                {
                                                                    stageInfo = stagesResponse.Result.Where(w => w.InstalledAppId == appInfo.InstalledAppId && w.StageName == widgetStages[widgetStageIndex].StageName).FirstOrDefault();
                                                                }

                                                                // A matched stage is linked to the widget with
                                                                // Status true and Widget_StageId set to its StageId.
                                                                // A stage name that does not match adds a message
                                                                // naming both the stage and the widget.
                                                                if (stageInfo != null)
                                                                {
                                                                    //TO Save Widget Stage Info
                                                                    var widgetStage = new WidgetStage
                                                                    {
                                                                        Widget_StageId = stageInfo.StageId,
                                                                        PortletWidgetId = widgetInfo.PortletWidgetId,
                                                                        Status = true,
                                                                        WidgetStageId = default(int)
                                                                    };

                                                                    var widgetStageResponse = await _layoutManager.SaveWidgetStageAsync(request, widgetStage);

                                                                    if (widgetStageResponse.Status == ResponseStatus.Error)
                                                                    {
                                                                        appSpecificStatus.Add($"Error in Widget Stages  for {appInfo.AppTitle} :- Saving failed in SaveWidgetStage for{widgetInfo.WidgetName} - widget and {widgetStages[widgetStageIndex].StageName} - stage");
                                                                    }

                                                                }
                                                                else
                                                                {
                                                                    appSpecificStatus.Add($"Error in Widget Stages  for {appInfo.AppTitle} :- {widgetStages[widgetStageIndex].StageName}stage doesn't exist for {widgetInfo.WidgetName} - widget");
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The widget name matched no loaded widget under
                                                        // this portlet, and the other widget entries go on.
                                                        appSpecificStatus.Add($"Error in Widget Permissions  for {appInfo.AppTitle} :- {widgetPermissions[widgetIndex].WidgetName} - widget doesn't exist for {portletInfo.PortletName} - portlet");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Reached when the app has no loaded widgets at all,
                                                // reported once per portlet that lists widgets.
                                                appSpecificStatus.Add($"Error in Widget Permissions for {appInfo.AppTitle} :- Portlet Widget Infos doesn't exists  for {portletInfo.PortletName} - portlet");
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // The portlet name matched none of this app's loaded
                                        // portlets.
                                        appSpecificStatus.Add($"Error in Portlet Permissions for {appInfo.AppTitle} :-{portletPermissions[portletIndex].PortletName} - portlet  doesn't exist");
                                    }
                                }
                            }
                            else
                            {
                                appSpecificStatus.Add($"Error in Portlet Permissions for {appInfo.AppTitle} :- Portlet Infos doesn't exists  for {appInfo.AppTitle}");
                                // The app's problems, this one among them, go on to statusErrors
                                // as at the end of the pass.
                                statusErrors.Add(permissionsObj.AppTitle + " - " + string.Join(",", appSpecificStatus));
                                // This path commits the app's earlier work, including role
                                // settings and stage permissions, under the same StartedLocal rule
                                // as the normal end of the pass.
                                if (transaction.StartedLocal)
                                    await request.CommitTransactionAsync(nameof(SaveAppPermissionsAsync));
                                // Moves on to the next entry.
                                continue;
                            }

                        }


                        #endregion Portlet_Section

                    }
                    else
                    {
                        // An unmatched title gives a single message. The transaction opened for
                        // that entry has nothing written in it.
                        appSpecificStatus.Add($"{permissionsObj.AppTitle} - App doesn't exists");
                    }
                    // The line has the form "Title - msg1,msg2", for example "Sales - a,b". The
                    // commas that join the messages are turned into line breaks at the end.
                    if (appSpecificStatus.Count > 0)
                    {
                        statusErrors.Add(permissionsObj.AppTitle + " - " + string.Join(",", appSpecificStatus));
                        appSpecificStatus = new List<string>();
                    }
                    // The commit runs even when messages were collected, so partial results are
                    // kept. Only an exception undoes the entry's writes.
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SaveAppPermissionsAsync));
                }
                catch (Exception ex)
                {
                    // Rollback follows the same StartedLocal rule as commit, and then the
                    // exception is rethrown. That ends the whole loop, so later entries are not
                    // processed and the messages gathered so far are not returned.
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveAppPermissionsAsync));

                    throw (ex);
                }
            }


        }
        // Lines are first joined with commas, and then every comma becomes a newline. App lines
        // already join their messages with commas, and any comma inside a title or name is
        // replaced too, so each message lands on its own line. For example, "A - x,y" and "B - z"
        // join to "A - x,y,B - z" and become "A - x", "y" and "B - z" on three lines.
        if (statusErrors.Count > 0)
        {
            statusResponse = string.Join(",", statusErrors);
            statusResponse = statusResponse.Replace(",", "\n");
            // Collected problems are returned in Result with status Info rather than Error, since
            // the writes that did succeed were committed.
            return new ActionResponse<string> { Result = statusResponse, Status = ResponseStatus.Info };
        }
        else
        {
            // With no messages the status is None and Result holds the fixed success text,
            // trailing comma included.
            statusResponse = "Permissions Imported Successfully,";
            return new ActionResponse<string> { Result = statusResponse, Status = ResponseStatus.None };
        }

    }
}
