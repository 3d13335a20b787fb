/*
 * Describes the Report Builder app to the platform's app framework as fixed data. The property
 * getters return constant names, keys and templates, and three builder methods return freshly
 * allocated lists of UI actions, role permissions and detail-page widgets. Nothing here reads or
 * writes state, so every call yields an equal result and callers may change a returned list
 * without affecting later calls. Several action RoleSetting keys reuse permission SystemName keys
 * (CreateReport, UpdateReport, DeleteReport, AdministrateReport), which ties those actions to
 * grantable permissions. Installation seeds nothing and reports success.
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
    /// Implements both IAppProvider and IAppConfiguration; the second interface is served by the
    /// explicitly implemented UniqueKey and by ParentAppKey, while the rest of the class serves the
    /// first.
    /// </summary>
    public class ReportAppProvider : IAppProvider, IAppConfiguration
    {
        #region IAppProvider
        public string FriendlyName { get { return "Report Builder"; } }
        public string GroupName { get { return "Customization"; } }
        public string AppImage { get { return ""; } }
        /// <summary>
        /// Expression-bodied, unlike its neighbours, but equally a constant; the value is a pair of
        /// Font Awesome classes.
        /// </summary>
        public string IconName => "fa fa-file";
        /// <summary>
        /// Same key that the explicit IAppConfiguration.UniqueKey returns, so the app is identified
        /// identically through either interface.
        /// </summary>
        public Keys.UniqueKey UniqueId { get { return Resources.Apps.Reports; } }
        public string Description { get { return "This app is used to build the Reports"; } }
        public string BackgroudColor { get { return "cyan"; } }
        public bool InstallByDefault { get { return true; } }
        /// <summary>
        /// ParentReport, ViewRoleSetting and AppKey each point into a different Resources key table
        /// (Reports, RoleSettings, AppKeys); ViewRoleSetting matches the SystemName of the "View
        /// Report" permission declared in GetAppPermissions.
        /// </summary>
        public Keys.UniqueKey ParentReport { get { return Resources.Reports.ReportBuilder; } }
        public Keys.UniqueKey ViewRoleSetting { get { return Resources.RoleSettings.ViewReport; } }
        public Keys.UniqueKey AppKey { get { return Resources.AppKeys.Reports; } }
        /// <summary>
        /// Null here, so no widget key is supplied; the template text and parameter string below
        /// are the only default-widget data this app gives.
        /// </summary>
        public Keys.UniqueKey DefaultWidget { get { return null; } }
        public string DefaultWidgetTemplateText
        {
            // The {{reportname}} token is left unexpanded in the returned markup; the Column1 id
            // and CSS classes are part of the fixed string.
            get { return "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{reportname}}</h5></div>"; }
        }
        public string DefaultWidgetParameters
        {
            // Returned verbatim: the name reportid and the source recordid joined by ":=:".
            get { return "reportid:=:recordid"; }
        }
        /// <summary>
        /// Explicit interface implementation, so this is reachable only through an
        /// IAppConfiguration reference, not on a ReportAppProvider-typed variable.
        /// </summary>
        Keys.UniqueKey IAppConfiguration.UniqueKey { get { return Resources.Apps.Reports; } }
        /// <summary>
        /// Null gives this app no parent app; the report group provider, by contrast, points its
        /// ParentAppKey at this app's key.
        /// </summary>
        public Keys.UniqueKey ParentAppKey { get { return null; } }

        /// <summary>
        /// Builds thirteen actions in a fixed order, and insertion order is the only ordering this
        /// method provides. All share Permission ViewByTenant and set IsDefault true except the
        /// Permissions entry. They differ by AppConfigType (Add, GridColumn, or Status for the
        /// Active entry) and by how SettingUrl is loaded (Resource, Dynamic or Html).
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var List = new List<AppConfiguration>();

            // Gated by AdministrateReport and loaded as a Resource rather than Html, with
            // JsFunction calling init() on the Permission component instance.
            var PermissionSetting = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = Resources.RoleSettings.AdministrateReport,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ReportPermission,
                SettingUrlType = SettingUrlType.Resource,
                AppConfigType = AppConfigType.Add,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance().init()",
                Ungrouped = false
            };
            List.Add(PermissionSetting);


            // The only entry with a FormUniqueKey and SettingUrlType.Dynamic and without a
            // JsFunction; it is also the only one in this list with an Icon and with Ungrouped set
            // to true.
            var createReportSetting = new AppConfiguration()
            {
                SettingName = "CreateReport",
                RoleSetting = Resources.RoleSettings.CreateReport,
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.CreateReport,
                IsDefault = true,
                AppConfigType = AppConfigType.Add,
                Icon = "fa fa-plus",
                FormUniqueKey = Resources.Forms.CreateReport,
                SettingUrl = "platform/analytics/components/reportbuilder/reportbuilder.js",
                SettingUrlType = SettingUrlType.Dynamic,
                Ungrouped = true,
            };
            List.Add(createReportSetting);

            // Preview, Edit, Delete, Export Report, Refresh StaticObject, Active and Duplicate
            // Report all load the same _reportviewer.js and differ only in role, key, type and the
            // ReportViewer method named in JsFunction; the numeric arguments in those call strings
            // are fixed text here.
            var previewSetting = new AppConfiguration()
            {
                SettingName = "Preview",
                RoleSetting = Resources.RoleSettings.PreviewReport,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.PreviewReport,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().report_ViewAll(0, 0, 0, null);",
                Ungrouped = false
            };
            List.Add(previewSetting);

            var editReportSetting = new AppConfiguration()
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateReport,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.UpdateReport,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().EditReport(0, 0, 0, 0,\"div_portletwidget_preview\");",
                Ungrouped = false
            };
            List.Add(editReportSetting);

            // Unlike the other row actions, this one loads a theme's navigation script from the
            // tenants/themes path and calls updateReport on that Nav component instead of on
            // ReportViewer.
            var updateFormatSetting = new AppConfiguration()
            {
                SettingName = "Update",
                RoleSetting = Resources.RoleSettings.UpdateReportQueryFormat,
                SettingUrl = "tenants/themes/compact/components/nav/nav.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.UpdateReportQueryFormat,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Themes.Compact.Components.Nav.Instance().updateReport();",
                Ungrouped = false
            };
            List.Add(updateFormatSetting);

            var reportDeleteSetting = new AppConfiguration()
            {
                SettingName = "Delete",
                RoleSetting = Resources.RoleSettings.DeleteReport,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.DeleteReport,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().renderReportDeleteDailog();",
                Ungrouped = false
            };
            List.Add(reportDeleteSetting);

            // Reuses the UpdateReport role as its RoleSetting, so the same role that unlocks Edit
            // also unlocks this entry; it is an Add entry, while the two export entries at the end
            // of the list that share importandexport.js are GridColumn entries.
            var importSetting = new AppConfiguration()
            {
                SettingName = "Import/Export",
                RoleSetting = Resources.RoleSettings.UpdateReport,
                SettingUrl = "platform/analytics/components/reportbuilder/importandexport.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ImportExportReport,
                IsDefault = true,
                AppConfigType = AppConfigType.Add,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportBuilder.ImportAndExport.Instance().showImportExport();",
                Ungrouped = false
            };
            List.Add(importSetting);

            var reportExportSetting = new AppConfiguration()
            {
                SettingName = "Export Report",
                RoleSetting = Resources.RoleSettings.ExportReport,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ExportReport,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().exportReport(0);",
                Ungrouped = false
            };
            List.Add(reportExportSetting);

            var staticObjectsRefreshSetting = new AppConfiguration()
            {
                SettingName = "Refresh StaticObject",
                RoleSetting = Resources.RoleSettings.RefreshStaticObject,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.RefreshStaticObj,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().refreshStaticObj(0);",
                Ungrouped = false
            };
            List.Add(staticObjectsRefreshSetting);

            // AppConfigType.Status is used by this entry alone in the list.
            var updateStatusSetting = new AppConfiguration()
            {
                SettingName = "Active",
                RoleSetting = Resources.RoleSettings.Status,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.Status,
                IsDefault = true,
                AppConfigType = AppConfigType.Status,
                SettingUrlType= SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().updateStatus(0,0);",
                Ungrouped = false
            };
            List.Add(updateStatusSetting);
            var duplicateReportSetting = new AppConfiguration()
            {
                SettingName = "Duplicate Report",
                RoleSetting = Resources.RoleSettings.DuplicateReport,
                SettingUrl = "platform/analytics/components/reportviewer/_reportviewer.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.DuplicateReport,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportViewer.Instance().DuplicateReport(0);",
                Ungrouped = false
            };
            List.Add(duplicateReportSetting);

            // This entry and the next call methods of the ImportAndExport component rather than
            // ReportViewer.
            var exportReportViewersSetting = new AppConfiguration()
            {
                SettingName = "Export Viewers",
                RoleSetting = Resources.RoleSettings.ExportViewers,
                SettingUrl = "platform/analytics/components/reportbuilder/importandexport.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ExportViewers,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportBuilder.ImportAndExport.Instance().exportReportViewers(0);",
                Ungrouped = false
            };
            List.Add(exportReportViewersSetting);

            var exportDynamicFiltersSetting = new AppConfiguration()
            {
                SettingName = "Export Dynamic Filters",
                RoleSetting = Resources.RoleSettings.ExportDynamicFilters,
                SettingUrl = "platform/analytics/components/reportbuilder/importandexport.js",
                Permission = PermissionLevel.ViewByTenant,
                UniqueKey = Resources.AppConfiguration.ExportDynamicFitlers,
                IsDefault = true,
                AppConfigType = AppConfigType.GridColumn,
                SettingUrlType = SettingUrlType.Html,
                JsFunction = "Ellano.Platform.Analytics.Components.ReportBuilder.ImportAndExport.Instance().exportDynamicFilters(0);",
                Ungrouped = false
            };
            List.Add(exportDynamicFiltersSetting);

            // A new list is returned on every call.
            return List;
        }

        /// <summary>
        /// Declares five permissions, one per SettingType (Add, View, Update, Delete,
        /// Administrate). ApplicableValues limits which PermissionLevel a role may be given: Create
        /// and Administrate allow only NoAccess or ViewByTenant, while View, Update and Delete
        /// allow NoAccess plus user, same-site and all-sites scopes but not ViewByTenant.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var List = new List<AppPermission>();
            // SystemName is the key that RoleSetting refers to in GetAppConfigurations; the
            // CreateReport action there uses this same Resources.RoleSettings.CreateReport key.
            var createReport = new AppPermission()
            {
                Description = "Create New Report",
                SettingName = "Create Report",
                SystemName = Resources.RoleSettings.CreateReport,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByTenant },
                SettingType = SettingType.Add
            };
            List.Add(createReport);

            var viewReport = new AppPermission()
            {
                Description = "View Report Information",
                SettingName = "View Report",
                SystemName = Resources.RoleSettings.ViewReport,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.View
            };
            List.Add(viewReport);

            var updateReport = new AppPermission()
            {
                Description = "Update Existing Report",
                SettingName = "Update Report",
                SystemName = Resources.RoleSettings.UpdateReport,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.Update
            };
            List.Add(updateReport);

            var deleteReport = new AppPermission()
            {
                Description = "Delete existing Report",
                SettingName = "Delete Report",
                SystemName = Resources.RoleSettings.DeleteReport,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByUser, PermissionLevel.ViewBySameSite, PermissionLevel.ViewByAllSites },
                SettingType = SettingType.Delete
            };
            List.Add(deleteReport);

            var administrateReport = new AppPermission()
            {
                Description = "Administrate Report",
                SettingName = "Administrate Report",
                SystemName = Resources.RoleSettings.AdministrateReport,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.NoAccess, PermissionLevel.ViewByTenant },
                SettingType = SettingType.Administrate
            };
            List.Add(administrateReport);

            return List;
        }

        /// <summary>
        /// Lists the widgets placed on the report detail page; PortletIndex groups widgets into
        /// portlets numbered 1 to 4, and every entry uses WidgetIndex 1.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var List = new List<PortletWidget>();
            var widget1 = new PortletWidget()
            {
                PortletName = "ReportDetails",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.ReportDetail
            };
            List.Add(widget1);

            var widget2 = new PortletWidget()
            {
                PortletName = "Columns",
                PortletIndex = 2,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.ReportColumns
            };
            List.Add(widget2);

            // Shares PortletName "Columns" and PortletIndex 2 with the previous entry, so
            // ReportColumns and ChartColumns target the same portlet.
            var widget3 = new PortletWidget()
            {
                PortletName = "Columns",
                PortletIndex = 2,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.ChartColumns
            };
            List.Add(widget3);

            var widget4 = new PortletWidget()
            {
                PortletName = "Dynamic Filters",
                PortletIndex = 3,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.DynamicFilters
            };
            List.Add(widget4);

            var widget5 = new PortletWidget()
            {
                PortletName = "Role Settings",
                PortletIndex = 4,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.ReportRoleSettings
            };
            List.Add(widget5);

            return List;
        }

        /// <summary>
        /// Both parameters are unused; the response carries the message and a null payload.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            // Seeds no rows: reports are built by the user.
            return ActionResponse.CreateSuccessResponse("Installed successfully", null);
        }

        /// <summary>
        /// Returns null rather than an empty list, as do GetLinkedApps and GetSearchResults, so
        /// callers must check for null before iterating.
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
        /// The request is not inspected; the result is null for any input.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }
        #endregion IAppProvider
    }
}
