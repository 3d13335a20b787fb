/*
 * Describes the Report Group app in the same constant-returning shape as the report provider.
 * Getters return fixed keys and templates, and the builder methods return new lists of four
 * actions and five permissions. ParentAppKey names the Reports app, making this app its child, and
 * no detail-page widgets are declared. No state is kept, so repeated calls give equal results.
 */
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Objects;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Analytics.Providers.AppProviders
{
    /// <summary>
    /// The explicit IAppConfiguration.UniqueKey returns the same ReportsGroup key as UniqueId, so
    /// both interfaces see one identity.
    /// </summary>
    public class ReportGroupAppProvider : IAppProvider, IAppConfiguration
    {
        #region IAppProvider
        public string FriendlyName { get { return "Report Group"; } }
        public string GroupName { get { return "Customization"; } }
        public string AppImage { get { return ""; } }
        public string IconName => "fa fa-file";
        public Keys.UniqueKey UniqueId { get { return Resources.Apps.ReportsGroup; } }
        public string Description { get { return "This app is used to build the ReportGroups"; } }
        public string BackgroudColor { get { return ""; } }
        public bool InstallByDefault { get { return true; } }
        /// <summary>
        /// ParentReport, ViewRoleSetting and AppKey use the ReportsGroup entries of each Resources
        /// table; ViewRoleSetting equals the SystemName of the "View ReportGroup" permission.
        /// </summary>
        public Keys.UniqueKey ParentReport { get { return Resources.Reports.ReportsGroup; } }
        public Keys.UniqueKey ViewRoleSetting { get { return Resources.RoleSettings.ViewReportGroup; } }
        public Keys.UniqueKey AppKey { get { return Resources.AppKeys.ReportsGroup; } }
        public Keys.UniqueKey DefaultWidget { get { return null; } }
        public string DefaultWidgetTemplateText
        {
            // {{groupname}} is left unexpanded; the markup matches the report provider's template
            // except for this token.
            get { return "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{groupname}}</h5></div>"; }
        }
        public string DefaultWidgetParameters
        {
            // Returned verbatim: reportgroupid joined to recordid by ":=:".
            get { return "reportgroupid:=:recordid"; }
        }
        Keys.UniqueKey IAppConfiguration.UniqueKey { get { return Resources.Apps.ReportsGroup; } }
        /// <summary>
        /// Unlike the report provider, which returns null here, this links the group app to
        /// Resources.Apps.Reports.
        /// </summary>
        public Keys.UniqueKey ParentAppKey { get { return Resources.Apps.Reports; } }

        /// <summary>
        /// Returns four entries in insertion order, all with Permission ViewByTenant: a
        /// Resource-loaded permissions screen, a Dynamic create form, and two GridColumn actions
        /// served by reportgroup.js.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var List = new List<AppConfiguration>();
            
            // Gated by AdministrateReportGroup, the same key declared as the Administrate
            // permission in GetAppPermissions.
            var PermissionSetting = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = Resources.RoleSettings.AdministrateReportGroup,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ReportGroupPermission,
                SettingUrlType = SettingUrlType.Resource,
                AppConfigType = AppConfigType.Add,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            List.Add(PermissionSetting);

            // The only entry with a FormUniqueKey, the Dynamic URL type, an Icon and Ungrouped set
            // to true; it has no JsFunction.
            var createReportGroupSetting = new AppConfiguration()
            {
                SettingName = "Create",
                RoleSetting = Resources.RoleSettings.CreateReportGroup,
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.CreateReportGroup,
                IsDefault = true,
                AppConfigType = AppConfigType.Add,
                Icon = "fa fa-plus",
                FormUniqueKey = Resources.Forms.CreateReportGroup,
                SettingUrl = "platform/analytics/components/reportbuilder/reportgroup.js",
                SettingUrlType = SettingUrlType.Dynamic,
                Ungrouped = true,
            };
            List.Add(createReportGroupSetting);

            // Edit and Export GroupReports load the same reportgroup.js and call methods on the
            // ReportGroup component; the numeric arguments in the call strings are fixed text.
            var editReportGroupSetting = new AppConfiguration()
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateReportGroup,
                SettingUrl = "platform/analytics/components/reportbuilder/reportgroup.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.UpdateReportGroup,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Reports.ReportGroup.Instance().editReportGroup(0, 0, 0,2);",
                Ungrouped = false
            };
            List.Add(editReportGroupSetting);

            var exportGroupReportsSetting = new AppConfiguration()
            {
                SettingName = "Export GroupReports",
                RoleSetting = Resources.RoleSettings.ExportGroupReports,
                SettingUrl = "platform/analytics/components/reportbuilder/reportgroup.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ExportGroupReports,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Reports.ReportGroup.Instance().exportGroupReports(0);",
                Ungrouped = false
            };
            List.Add(exportGroupReportsSetting);

            return List;
        }

        /// <summary>
        /// Mirrors the report permissions with group keys. Create and Administrate take only
        /// NoAccess or ViewByTenant, while View, Update and Delete take NoAccess plus user,
        /// same-site and all-sites scopes.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var List = new List<AppPermission>();
            // SystemName keys such as CreateReportGroup and UpdateReportGroup are the ones used as
            // RoleSetting by the matching entries in GetAppConfigurations.
            var CreateReportGroup = new AppPermission()
            {
                Description = "Create New ReportGroup",
                SettingName = "Create ReportGroup",
                SystemName = Resources.RoleSettings.CreateReportGroup,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByTenant },
                SettingType = SettingType.Add
            };
            List.Add(CreateReportGroup);

            var viewReportGroup = new AppPermission()
            {
                Description = "View ReportGroup Information",
                SettingName = "View ReportGroup",
                SystemName = Resources.RoleSettings.ViewReportGroup,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.View
            };
            List.Add(viewReportGroup);

            var updateReportGroup = new AppPermission()
            {
                Description = "Update Existing ReportGroup",
                SettingName = "Update ReportGroup",
                SystemName = Resources.RoleSettings.UpdateReportGroup,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.Update
            };
            List.Add(updateReportGroup);

            var deleteReportGroup = new AppPermission()
            {
                Description = "Delete existing ReportGroup",
                SettingName = "Delete ReportGroup",
                SystemName = Resources.RoleSettings.DeleteReportGroup,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.Delete
            };
            List.Add(deleteReportGroup);

            var administrateReportGroup = new AppPermission()
            {
                Description = "Administrate ReportGrpoup",
                SettingName = "Administrate ReportGroup",
                SystemName = Resources.RoleSettings.AdministrateReportGroup,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByTenant },
                SettingType = SettingType.Administrate
            };
            List.Add(administrateReportGroup);

            return List;
        }

        /// <summary>
        /// Returns an empty list rather than null, so callers can iterate it directly; no widgets
        /// are placed for groups.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return new List<PortletWidget>();
        }

        /// <summary>
        /// Both arguments are ignored; the response has the message and a null payload.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            // Seeds no rows: reports are built by the user.
            return ActionResponse.CreateSuccessResponse("Installed successfully", null);
        }

        /// <summary>
        /// Null, like GetLinkedApps and GetSearchResults, so callers must null-check before
        /// iterating.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// Returns null for any request without reading it.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }
        #endregion IAppProvider
    }
}
