/*
 * Builds an export object describing an installed app's permissions. It can include the app's role
 * settings and its stage permissions, each stage carrying its stage roles and default stage roles.
 * It can also include portlet permissions, each portlet carrying its portlet roles, its stages and
 * its widgets with their roles and stages. GetPermissionsAsync reads these rows through the
 * identity, stage, portlet and layout managers, then groups them in memory by stage id, portlet id
 * and widget id. The result is provider objects that identify things by name and by the app's
 * UniqueId. A single SelectRequest is passed to every read and has Filter called on it between
 * reads. The import action starts ImportAppPermissionsAsync on a background task and answers at
 * once.
 */
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Themes.Providers;
using System.Dynamic;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Infos;
using System.Security.Cryptography;
using System.Text.Json;
using Ellano.Core;
using Ellano.Platform.Managers;
using Ellano.Platform.Permissions.Providers;
using Ellano.Platform.Themes.Infos;
using File = Ellano.Core.Helpers.Files.Infos.File;
using StageRole = Ellano.Platform.Apps.Infos.StageRole;
using DefaultStageRole = Ellano.Platform.Apps.Infos.DefaultStageRole;
using PortletRole = Ellano.Platform.Themes.Infos.PortletRole;
using PortletStage = Ellano.Platform.Themes.Infos.PortletStage;
using PortletWidget = Ellano.Platform.Themes.Infos.PortletWidget;
using WidgetRole = Ellano.Platform.Themes.Infos.WidgetRole;
using WidgetStage = Ellano.Platform.Themes.Infos.WidgetStage;

namespace Ellano.Platform.Apps.Managers
{
    /// <summary>
    /// This Class Contains all the Business Logic for Managing Applications
    /// </summary>
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// Returns a Permissions object for AppInfo; each flag decides whether its section is
        /// filled. The srequest passed in is changed by the Filter calls below, so the caller
        /// should not expect it back unchanged. For example, with only IsPortletPermissionExport
        /// true, AppRolesettings and StagePermissions come back as empty lists.
        /// </summary>
        protected async Task<Ellano.Platform.Permissions.Providers.Permissions> GetPermissionsAsync(SelectRequest srequest, Ellano.Platform.Apps.Infos.InstalledApp AppInfo,bool IsAppPermissionExport,bool IsStagePermissionExport,bool IsPortletPermissionExport)
        {
            // These start as empty lists so that skipped or empty sections reach the result as
            // empty collections rather than null.
            List<AppRolesettings> AppRolesettings = new List<AppRolesettings>();
            List<StagePermission> StagePermissions = new List<StagePermission>();
            List<Ellano.Platform.Permissions.Providers.PortletPermission> PortletPermissions = new List<Ellano.Platform.Permissions.Providers.PortletPermission>();
            // Collects the widget permissions of the portlet currently being built; it is replaced
            // with a fresh list after each portlet.
            List<WidgetPermission> WidgetPermissionsReq = new List<WidgetPermission>();
            // The portlet manager is resolved from the dependency container on each call instead
            // of being held in a field like the other managers used here.
            var _portletManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Themes.Managers.IPortletManager>();
            #region AppPermissions
            // The app section runs only when the caller asked for app permissions.
            if (IsAppPermissionExport==true)
            {
                // A role setting is picked when its app permission belongs to this app.
                Exp exp = Exp.In("apppermissionid", new Ellano.Data.Sql.Select("ellanopermissions_apppermissions").Columns(new[] { "apppermissionid" })
                .Where(Exp.Eq("installedappid", AppInfo.InstalledAppId)));

                // This filter stays on srequest, which is later passed to the stage and portlet
                // reads as well.
                srequest.Filter(exp);
                var approlesettings = await _identityManager.GetAppRoleSettingsByAppIdAsync(srequest, AppInfo.InstalledAppId);
                // With no matching settings, AppRolesettings keeps its empty list.
                if (approlesettings.Result.Count > 0)
                {
                    // SettingValue is the level the role holds; SettingName is the permission's
                    // system name. These and the role name are what ImportAppPermissionsAsync reads.
                    AppRolesettings = approlesettings.Result.Select(m => new AppRolesettings()
                    {
                        SettingName = m.SettingName,
                        SettingValue = m.SettingValue,
                        RoleName = m.RoleName,
                        AppUniqueId = AppInfo.UniqueId
                }).ToList();
                }
            }
            #endregion
            #region StagePermissions
            // Stage permissions are exported only when the app has stages enabled and the caller
            // asked for them; if either is false the section stays empty.
            if (AppInfo.EnableStage && IsStagePermissionExport==true)
            {
                // srequest arrives here after any Filter call made in the app section.
                var stages = await _stageManager.GetStagesAsync(srequest,AppInfo.InstalledAppId);
                if (stages.Result.Count > 0)
                {
                    // Limits the stage-role read to rows of this app, so one query serves every
                    // stage in the loop below.
                    Exp exp2 = Exp.Eq(StageRole.Property.InstalledAppId.ToString(), AppInfo.InstalledAppId);
                    srequest.Filter(exp2);
                    var stageRoleInfos = await _stageManager.GetStageRolesAsync(srequest);
                    // This call gets the same srequest, still carrying the app filter set just
                    // above.
                    var defaultStageRoleInfos = await _stageManager.GetDefaultStageRolesAsync(srequest,AppInfo.InstalledAppId);
                    // Each stage yields one StagePermission, even when it has no roles or default
                    // roles. The lambdas read stages.Result[i], but ToList runs them right away,
                    // so they see the current i.
                    for (var i = 0; i < stages.Result.Count; i++)
                    {
                        List<StageRole> stageRoles = new List<StageRole>();
                        // The stage roles are split out of the single app-wide result by StageId;
                        // a stage with no matching rows keeps an empty list.
                        if (stageRoleInfos.Result.Count > 0 && stageRoleInfos.Result.Any(s => s.StageId == stages.Result[i].StageId))
                        {
                            stageRoles = stageRoleInfos.Result.Where(s => s.StageId == stages.Result[i].StageId).ToList();
                        };
                        // StageName comes from the stage being looped, not from the role row, so
                        // every mapped role names its own stage.
                        List<Ellano.Platform.Apps.Providers.StageRole> stageRolesList = new List<Ellano.Platform.Apps.Providers.StageRole>();
                        if (stageRoles.Count > 0)
                            stageRolesList = stageRoles.Select(m => new Ellano.Platform.Apps.Providers.StageRole()
                            {
                                RoleName = m.RoleName,
                                StageName = stages.Result[i].StageName,
                                ViewStage = m.ViewStage,
                                ChangeStage = m.ChangeStage,
                                ExcludeViewRole = m.ExcludeViewRole,
                                ExcludeChangeRole = m.ExcludeChangeRole
                            }).ToList();
                        List<DefaultStageRole> defaultStageRoles = new List<DefaultStageRole>();
                        // Default stage roles are grouped by StageId in the same way.
                        if (defaultStageRoleInfos.Result.Count > 0 && defaultStageRoleInfos.Result.Any(s => s.StageId == stages.Result[i].StageId))
                        {
                            defaultStageRoles = defaultStageRoleInfos.Result.Where(s => s.StageId == stages.Result[i].StageId).ToList();
                        }
                        List<Ellano.Platform.Apps.Providers.DefaultStageRole> defaultStageRolesList = new List<Ellano.Platform.Apps.Providers.DefaultStageRole>();
                        // Each default role is tagged with the app's UniqueId next to the stage
                        // name.
                        if (defaultStageRoles.Count > 0)
                            defaultStageRolesList = defaultStageRoles.Select(m => new Ellano.Platform.Apps.Providers.DefaultStageRole()
                            {
                                RoleName = m.RoleName,
                                StageName = stages.Result[i].StageName,
                                IsExclude = m.IsExclude,
                                AppUniqueId = AppInfo.UniqueId
                            }).ToList();
                        // The stage's own ViewAll, ChangeAll and DefaultForAll flags travel with
                        // its role lists.
                        StagePermission stagePermReq = new StagePermission()
                        {
                            StageName = stages.Result[i].StageName,
                            ViewAll = stages.Result[i].ViewAll,
                            ChangeAll = stages.Result[i].ChangeAll,
                            DefaultForAll = stages.Result[i].DefaultForAll,
                            AppUniqueId = AppInfo.UniqueId,
                            StageRoles = stageRolesList,
                            DefaultStageRoles = defaultStageRolesList
                        };
                        StagePermissions.Add(stagePermReq);
                    }
                }
            }
            #endregion
            #region PortletPermissions
            // Portlet export does not depend on EnableStage, so it can run for apps without
            // stages.
            if (IsPortletPermissionExport==true)
            {
                // Portlets are read before the portlet filters below are set, so this call sees
                // srequest only as the earlier sections left it.
                var portletInfos = await _portletManager.GetPortletsAsync(srequest,AppInfo.InstalledAppId);
                // Portlet roles, portlet stages and portlet widgets are limited to rows of this app.
                srequest.Filter(Exp.Eq(PortletRole.Property.InstalledAppId.ToString(), AppInfo.InstalledAppId));
                // Each of these three reads is preceded by an InstalledAppId filter. Their results
                // are fetched once and then split per portlet in the loop.
                var portletRoleInfos = await _portletManager.GetPortletRolesAsync(srequest);
                srequest.Filter(Exp.Eq(PortletStage.Property.InstalledAppId.ToString(), AppInfo.InstalledAppId));
                var portletStageInfos = await _portletManager.GetPortletStagesAsync(srequest);
                srequest.Filter(Exp.Eq(PortletWidget.Property.InstalledAppId.ToString(), AppInfo.InstalledAppId));
                var portletWidgetInfos = await _layoutManager.GetPortletWidgetsAsync(srequest);
                // Each portlet yields one PortletPermission, whether or not it has roles, stages
                // or widgets.
                for (var j = 0; j < portletInfos.Result.Count; j++)
                {
                    List<PortletRole> portletRoles = new List<PortletRole>();
                    // Roles for the current portlet are matched by PortletId; if none match,
                    // portletRoleList stays empty.
                    if (portletRoleInfos.Result.Count > 0 && portletRoleInfos.Result.Any(s => s.PortletId == portletInfos.Result[j].PortletId))
                    {
                        portletRoles = portletRoleInfos.Result.Where(s => s.PortletId == portletInfos.Result[j].PortletId).ToList();
                    };
                    List<Ellano.Platform.Themes.Providers.PortletRole> portletRoleList = new List<Ellano.Platform.Themes.Providers.PortletRole>();
                    if (portletRoles.Count > 0)
                        portletRoleList = portletRoles.Select(m => new Ellano.Platform.Themes.Providers.PortletRole()
                        {
                            RoleName = m.RoleName,
                            PortletName = m.PortletName,
                            IsExclude = m.IsExclude
                        }).ToList();
                    List<PortletStage> portletStages = new List<PortletStage>();
                    // Portlet stages are matched by PortletId in the same way.
                    if (portletStageInfos.Result.Count > 0 && portletStageInfos.Result.Any(s => s.PortletId == portletInfos.Result[j].PortletId))
                    {
                        portletStages = portletStageInfos.Result.Where(s => s.PortletId == portletInfos.Result[j].PortletId).ToList();
                    };
                    List<Ellano.Platform.Themes.Providers.PortletStage> portletStagesList = new List<Ellano.Platform.Themes.Providers.PortletStage>();
                    if (portletStages.Count > 0)
                        portletStagesList = portletStages.Select(m => new Ellano.Platform.Themes.Providers.PortletStage()
                        {
                            PortletName = m.PortletName,
                            StageName = m.StageName
                        }).ToList();

                    List<PortletWidget> portletWidgets = new List<PortletWidget>();
                    // Widget roles and widget stages are queried only for portlets that have
                    // widgets. A portlet without widgets makes no extra reads and gets an empty
                    // WidgetPermissions list.
                    if (portletWidgetInfos.Result.Count > 0 && portletWidgetInfos.Result.Any(s => s.PortletId == portletInfos.Result[j].PortletId))
                    {
                        portletWidgets = portletWidgetInfos.Result.Where(s => s.PortletId == portletInfos.Result[j].PortletId).ToList();
                        // These two reads are filtered by the current portlet's id, so they run
                        // once per portlet that has widgets.
                        Exp exp = Exp.Eq(WidgetRole.Property.PortletId.ToString(), portletInfos.Result[j].PortletId);
                        srequest.Filter(exp);
                        var widgetRoleInfos = await _layoutManager.GetWidgetRolesAsync(srequest);
                        exp = Exp.Eq(WidgetStage.Property.PortletId.ToString(), portletInfos.Result[j].PortletId);
                        srequest.Filter(exp);
                        var widgetStageInfos = await _layoutManager.GetWidgetStagesAsync(srequest);
                        // Each widget of the portlet becomes one WidgetPermission.
                        for (var k = 0; k < portletWidgets.Count; k++)
                        {
                            List<Ellano.Platform.Themes.Providers.WidgetRole> widgetRolesList = new List<Ellano.Platform.Themes.Providers.WidgetRole>();
                            List<WidgetRole> widgetRoles = new List<WidgetRole>();
                            // Widget roles are matched by WidgetId; a widget with none keeps an
                            // empty role list.
                            if (widgetRoleInfos.Result.Count > 0 && widgetRoleInfos.Result.Any(s => s.WidgetId == portletWidgets[k].WidgetId))
                            {
                                widgetRoles = widgetRoleInfos.Result.Where(s => s.WidgetId == portletWidgets[k].WidgetId).ToList();
                            }
                            if (widgetRoles.Count > 0)
                            {
                                widgetRolesList = widgetRoles.Select(m => new Ellano.Platform.Themes.Providers.WidgetRole()
                                {
                                    RoleName = m.RoleName,
                                    WidgetName = m.WidgetName,
                                    PortletName = m.PortletName,
                                    UniqueId = m.UniqueId,
                                    IsExclude = m.IsExclude
                                }).ToList();
                            }
                            List<Ellano.Platform.Themes.Providers.WidgetStage> widgetStagesList = new List<Ellano.Platform.Themes.Providers.WidgetStage>();
                            List<WidgetStage> widget_Stages = new List<WidgetStage>();
                            // Widget stages are matched by WidgetId in the same way.
                            if (widgetStageInfos.Result.Count > 0 && widgetStageInfos.Result.Any(s => s.WidgetId == portletWidgets[k].WidgetId))
                            {
                                widget_Stages = widgetStageInfos.Result.Where(s => s.WidgetId == portletWidgets[k].WidgetId).ToList();
                            }
                            if (widget_Stages.Count > 0)
                            {

                                // PortletName comes from the looped portlet rather than from the
                                // widget-stage row.
                                widgetStagesList = widget_Stages.Select(m => new Ellano.Platform.Themes.Providers.WidgetStage()
                                {
                                    WidgetName = m.WidgetName,
                                    PortletName = portletInfos.Result[j].PortletName,
                                    StageName = m.StageName
                                }).ToList();
                            }
                            // The widget's UniqueId is wrapped in a UniqueKey next to its names
                            // and view flags.
                            WidgetPermission portletWidgetReq = new WidgetPermission()
                            {
                                PortletName = portletWidgets[k].PortletName,
                                WidgetName = portletWidgets[k].WidgetName,
                                WidgetUniqueKey = new UniqueKey(portletWidgets[k].UniqueId),
                                ViewAll = portletWidgets[k].ViewAll,
                                ViewAllStages = portletWidgets[k].ViewAllStages,
                                WidgetRoles = widgetRolesList,
                                WidgetStages = widgetStagesList
                            };
                            WidgetPermissionsReq.Add(portletWidgetReq);
                        }
                    }
                    Ellano.Platform.Permissions.Providers.PortletPermission portletPermissionReq = new Ellano.Platform.Permissions.Providers.PortletPermission()
                    {
                        PortletName = portletInfos.Result[j].PortletName,
                        IsMandatory = portletInfos.Result[j].IsMandatory,
                        ViewAllStages = portletInfos.Result[j].ViewAllStages,
                        AppUniqueId = AppInfo.UniqueId,
                        PortletRoles = portletRoleList,
                        PortletStages = portletStagesList,
                        WidgetPermissions = WidgetPermissionsReq
                    };
                    PortletPermissions.Add(portletPermissionReq);
                    // Without this reset, every later portlet would share one list holding the
                    // widgets of all portlets so far. For example, portlet two would also list
                    // portlet one's widgets.
                    WidgetPermissionsReq = new List<WidgetPermission>();
                }
            }
            #endregion
            // Sections that were not requested, or had no rows, appear here as empty lists.
            Ellano.Platform.Permissions.Providers.Permissions permissionObj = new Ellano.Platform.Permissions.Providers.Permissions()
            {
                AppTitle = AppInfo.AppTitle,
                AppUniqueId = AppInfo.UniqueId,
                AppRolesettings = AppRolesettings,
                StagePermissions = StagePermissions,
                PortletPermissions = PortletPermissions,
            };
            return permissionObj;
        }
        #region Actions

        /// <summary>
        /// Action to Import AppPermissions
        /// </summary>
        [Ellano.Platform.DataSources.Attributes.ActionMethod(ApiName = "Import AppPermissions",
            AppName = "platform",
            Description = "To Import AppPermissions", UniqueName = "ellano_platform_apps_importapppermissions",
            MethodName = "importapppermissions",
            ModuleName = "apps", PackageName = "ellano", EnableLog = true)]
        public ActionResponse<string> _ImportAppPermissionsAsync(ActionRequest request, File FilePath)
        {
            // The import runs on a thread-pool task that is not awaited. Its outcome is not
            // inspected here, and the response below does not depend on it.
            Task.Run<ActionResponse<string>>(() => ImportAppPermissionsAsync(request, FilePath));
            // Success with code "200" means only that the import was started, not that it
            // finished.
            return ActionResponse<string>.CreateSuccessResponse("200", "Import Process initiated,You will receive a notification after completion of process");
        }



        #endregion

    }
}
