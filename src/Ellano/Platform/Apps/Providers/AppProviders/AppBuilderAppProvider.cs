/*
 * Describes the App Builder app to the platform through fixed property values, four list-building
 * methods and a few stubs. The properties return constant strings or keys from the resource
 * classes, and several are App Builder keys of the same name taken from different classes (Apps,
 * Reports, RoleSettings, AppKeys, Widgets). GetAppConfigurations lists settings and actions, and
 * each is gated by a role-setting key that GetAppPermissions also declares as a SystemName, so the
 * two lists must change together. GetPortletWidgets lays out the detail page. The dependency,
 * linked-app and search methods return null, and SeedData writes nothing. The class has no fields
 * or shared state, so its methods can run in any order.
 */
using System.Collections.Generic;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Apps.Providers.AppProviders
{
    /// <summary>
    /// Describes the App Builder app: its settings, permission levels, dashboard portlets and
    /// default widget; it is installed by default.
    /// </summary>
    public class AppBuilderAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Properties

        /// <summary>
        /// Display name; GroupName below puts App Builder in the Customization group, the same
        /// group the App Store provider returns.
        /// </summary>
        public string FriendlyName => "App Builder";
        public string GroupName => "Customization";
        /// <summary>
        /// AppImage and IconName hold the same Font Awesome class string "fa fa-users", not an
        /// image path.
        /// </summary>
        public string AppImage => "fa fa-users";
        public string IconName => "fa fa-users";
        /// <summary>
        /// The keys in this block share the AppBuilder name but come from the Apps, Reports,
        /// RoleSettings, AppKeys and Widgets classes, so each one is a separate key.
        /// </summary>
        public UniqueKey UniqueId => Platform.Apps.Resources.Apps.AppBuilder;
        public string Description => "AppBuilder";
        /// <summary>
        /// A plain color-name string; nothing in this class checks it against a fixed set of
        /// colors.
        /// </summary>
        public string BackgroudColor => "cyan";
        public bool InstallByDefault => true;
        public UniqueKey ParentReport => Platform.Apps.Resources.Reports.AppBuilder;
        /// <summary>
        /// This key is also the SystemName of the "View" permission in GetAppPermissions, which
        /// offers the scoped levels Inherit, Self and Group.
        /// </summary>
        public UniqueKey ViewRoleSetting => Platform.Apps.Resources.RoleSettings.ViewAppBuilder;
        public UniqueKey AppKey => Platform.Apps.Resources.AppKeys.AppBuilder;
        /// <summary>
        /// The widget that the template text and parameter mapping below belong to; the App Store
        /// provider returns null here instead.
        /// </summary>
        public UniqueKey DefaultWidget => Platform.Apps.Resources.Widgets.AppBuilder;
        /// <summary>
        /// The {{...}} placeholders are filled in when the widget is rendered; the Column1 and
        /// Column2 ids tie the title and version to widget columns.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><div class='d-flex align-items-center'><div class='avatar biz-detail-avatar' data-src='{{imageurl}}' data-icon-name='{{iconname}}'></div><div><h5 class='biz-header-main-text' id='Column1'>{{apptitle}}</h5><p class='biz-header-sub-text'>Version :<span id='Column2'>{{appversion}}</span></p></div></div></div>";

        /// <summary>
        /// Maps the widget's installedappid parameter to the current record id.
        /// </summary>
        public string DefaultWidgetParameters => "installedappid:=:recordid";
        /// <summary>
        /// App Builder names no parent app, so this returns null rather than a key.
        /// </summary>
        public UniqueKey ParentAppKey => null;
        /// <summary>
        /// Explicit IAppConfiguration key; it must stay equal to UniqueId so both interfaces point
        /// to the same app.
        /// </summary>
        UniqueKey IAppConfiguration.UniqueKey => Platform.Apps.Resources.Apps.AppBuilder;

        #endregion

        #region Overrides

        /// <summary>
        /// Every entry here needs a distinct UniqueKey, and each RoleSetting should match a
        /// SystemName listed in GetAppPermissions.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // calls; entries keep the order in which they are added.
            List<AppConfiguration> lstAppSettings = new List<AppConfiguration>();

            // Because the type is UrlWithJsFunction, the entry carries both a script path and the
            // expression that creates the permissions component.
            AppConfiguration appConfigManagePermission = new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.AppBuilderPermission,
                SettingUrlType = SettingUrlType.UrlWithJsFunction,
                AppConfigType = AppConfigType.Settings,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManagePermission);

            // The SettingUrl here is empty although the type is Link.
            AppConfiguration appConfigManageNotiification = new AppConfiguration()
            {
                SettingName = "Notifications",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.AppBuilderNotifications,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "",
                AppConfigType = AppConfigType.Settings,
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManageNotiification);

            // Series has the same shape as Permissions: a script path plus a JS instance
            // expression, gated by AdministrateAppBuilder.
            AppConfiguration appConfigManagePostSeries = new AppConfiguration()
            {
                SettingName = "Series",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "platform/series/components/series.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.AppBuilderSeries,
                SettingUrlType = SettingUrlType.UrlWithJsFunction,
                JsFunction = "Ellano.Platform.Series.Components.Series.Instance()",
                AppConfigType = AppConfigType.Settings,
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManagePostSeries);

            // Templates follows the Notifications entry: a Link with an empty SettingUrl and
            // JsFunction, gated by AdministrateAppBuilder.
            AppConfiguration appConfigManageTemplates = new AppConfiguration()
            {
                SettingName = "Templates",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.AppBuilderTemplate,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "",
                AppConfigType = AppConfigType.Settings,
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManageTemplates);

            // Ungrouped entries use a form key and a plain Url; create and edit share the same
            // CreateApp form.
            AppConfiguration appConfigManageCreate = new AppConfiguration()
            {
                SettingName = "CreateApp",
                RoleSetting = Platform.Apps.Resources.RoleSettings.CreateAppBuilder,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.CreateAppBuilder,
                IsDefault = true,
                AppConfigType = AppConfigType.Settings,
                Icon = "fa fa-plus",
                FormUniqueKey = Platform.Forms.Resources.Forms.CreateApp,
                SettingUrlType = SettingUrlType.Url,
                Ungrouped = true
            };
            // CreateApp needs the CreateAppBuilder role setting, unlike the four
            // Administrate-gated settings above, and it sets IsDefault and an Icon, which those
            // four do not.
            lstAppSettings.Add(appConfigManageCreate);

            // EditApp differs from CreateApp only in its name, role setting (UpdateAppBuilder),
            // key and icon, and in being an Action rather than a Settings entry.
            AppConfiguration appConfigManageUpdate = new AppConfiguration()
            {
                SettingName = "EditApp",
                RoleSetting = Platform.Apps.Resources.RoleSettings.UpdateAppBuilder,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.UpdateAppBuilder,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                Icon = "fa fa-pencil",
                FormUniqueKey = Platform.Forms.Resources.Forms.CreateApp,
                SettingUrlType = SettingUrlType.Url,
                Ungrouped = true
            };
            lstAppSettings.Add(appConfigManageUpdate);

            // Duplicate reuses the import dialog with true passed in, while the Import entry below
            // passes false.
            AppConfiguration appConfigManageDuplicateApp = new AppConfiguration()
            {
                SettingName = "DuplicateApp",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "platform/apps/components/appbuilder.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.DuplicateApp,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.Apps.Components.Import.Instance().showImport(true);",
            };
            // Duplicate does not set Ungrouped, so it keeps the AppConfiguration default; its
            // SettingUrl names appbuilder.js while its JsFunction calls the Import component.
            lstAppSettings.Add(appConfigManageDuplicateApp);

            // Export is gated by its own ExportAppBuilder role setting and, like Duplicate, is an
            // Action that leaves Ungrouped unset.
            AppConfiguration appConfigManageExportApp = new AppConfiguration()
            {
                SettingName = "Export",
                RoleSetting = Platform.Apps.Resources.RoleSettings.ExportAppBuilder,
                SettingUrl = "platform/apps/components/appbuilder.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.ExportApp,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.Apps.Components.AppBuilder.Instance().exportApp();",
            };
            lstAppSettings.Add(appConfigManageExportApp);

            // Import is a Settings entry rather than an Action and requires ImportAppBuilder; its
            // script path is import.js, the component its JsFunction calls.
            AppConfiguration appConfigManageImportApp = new AppConfiguration()
            {
                SettingName = "Import",
                RoleSetting = Platform.Apps.Resources.RoleSettings.ImportAppBuilder,
                SettingUrl = "platform/apps/components/import.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.ImportApp,
                IsDefault = true,
                AppConfigType = AppConfigType.Settings,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.Apps.Components.Import.Instance().showImport(false);",
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManageImportApp);

            // This is also a Settings entry on the Import component; it calls
            // permissionsExportImport with true and is gated by AdministrateAppBuilder, not by the
            // export or import role settings.
            AppConfiguration appConfigExportImportAllPermissions = new AppConfiguration()
            {
                SettingName = "Permissions Export/Import",
                RoleSetting = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                SettingUrl = "platform/apps/components/import.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.ExportImportAllPermissions,
                IsDefault = true,
                AppConfigType = AppConfigType.Settings,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.Apps.Components.Import.Instance().permissionsExportImport(true);",
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigExportImportAllPermissions);

            // Returns ten entries, all with PermissionLevel.Administrate. Six are gated by
            // AdministrateAppBuilder, and one each by CreateAppBuilder, UpdateAppBuilder,
            // ExportAppBuilder and ImportAppBuilder.
            return lstAppSettings;
        }

        /// <summary>
        /// Each permission lists the levels allowed for it; feature and administration rights offer
        /// Allow or Administrate, while visibility-style rights offer the scoped levels Inherit,
        /// Self and Group.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            // Built fresh on each call; the order of the Add calls decides the order of the
            // returned permissions.
            List<AppPermission> lstAppPermissions = new List<AppPermission>();

            // Create is a Feature right with the two-level Allow/Administrate choice, and its
            // SystemName gates the CreateApp configuration.
            AppPermission appPermissionCreate = new AppPermission()
            {
                Description = "Create App",
                SettingName = "Create",
                SystemName = Platform.Apps.Resources.RoleSettings.CreateAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Administrate,
                    },
                SettingType = SettingType.Feature
            };
            lstAppPermissions.Add(appPermissionCreate);

            // Its SystemName is the same key that ViewRoleSetting returns.
            AppPermission appPermissionView = new AppPermission()
            {
                Description = "View App",
                SettingName = "View",
                SystemName = Platform.Apps.Resources.RoleSettings.ViewAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Inherit,
                        PermissionLevel.Self,
                        PermissionLevel.Group
                    },
                SettingType = SettingType.Visibility
            };
            lstAppPermissions.Add(appPermissionView);

            // Update is an Action right with the scoped levels, and its key gates the EditApp
            // configuration.
            AppPermission appPermissionUpdate = new AppPermission()
            {
                Description = "update App",
                SettingName = "Update",
                SystemName = Platform.Apps.Resources.RoleSettings.UpdateAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Inherit,
                        PermissionLevel.Self,
                        PermissionLevel.Group
                    },
                SettingType = SettingType.Action
            };
            lstAppPermissions.Add(appPermissionUpdate);

            // It is labelled De-Activate and described as deactivation, while its key is
            // DeleteAppBuilder and its SettingType is Delete.
            AppPermission appPermissionDeActivate = new AppPermission()
            {
                Description = "Deactivate App",
                SettingName = "De-Activate",
                SystemName = Platform.Apps.Resources.RoleSettings.DeleteAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Inherit,
                        PermissionLevel.Self,
                        PermissionLevel.Group
                    },
                SettingType = SettingType.Delete
            };
            lstAppPermissions.Add(appPermissionDeActivate);

            // Manage uses SettingType.Management with the same scoped levels as View, Update and
            // De-Activate.
            AppPermission appPermissionManage = new AppPermission()
            {
                Description = "Manage App",
                SettingName = "Manage",
                SystemName = Platform.Apps.Resources.RoleSettings.ManageAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Inherit,
                        PermissionLevel.Self,
                        PermissionLevel.Group
                    },
                SettingType = SettingType.Management
            };
            lstAppPermissions.Add(appPermissionManage);

            // The AdministrateAppBuilder key declared here gates six of the ten configuration
            // entries.
            AppPermission appPermissionAdministrate = new AppPermission()
            {
                Description = "Administrate App",
                SettingName = "Administrate",
                SystemName = Platform.Apps.Resources.RoleSettings.AdministrateAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Administrate,
                    },
                SettingType = SettingType.Administration
            };
            lstAppPermissions.Add(appPermissionAdministrate);

             // Export and Import use the Allow/Administrate pattern, and their keys gate the
             // Export and Import configuration entries.
             AppPermission appPermissionExpotApp = new AppPermission()
            {
                Description = "Export App",
                SettingName = "Export",
                SystemName = Platform.Apps.Resources.RoleSettings.ExportAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Administrate,
                    },
                SettingType = SettingType.Export
            };
            lstAppPermissions.Add(appPermissionExpotApp);

             AppPermission appPermissionImportApp = new AppPermission()
            {
                Description = "Import App",
                SettingName = "Import",
                SystemName = Platform.Apps.Resources.RoleSettings.ImportAppBuilder,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Allow,
                        PermissionLevel.Administrate,
                    },
                SettingType = SettingType.Import
            };
            lstAppPermissions.Add(appPermissionImportApp);

            // Returns eight permissions: four offer Allow and Administrate, and four offer Allow
            // with the scoped levels.
            return lstAppPermissions;
        }

        /// <summary>
        /// Portlets are placed by PortletIndex and the widgets inside each portlet by WidgetIndex.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            // One variable is reused for every entry, but each assignment creates a new object
            // before it is added, so the list never holds the same instance twice.
            List<PortletWidget> lstProtletWidgets = new List<PortletWidget>();

            PortletWidget protletWidgets = new PortletWidget()
            {
                PortletName = "AppConfigurations",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.AppConfigurations
            };
            lstProtletWidgets.Add(protletWidgets);

            protletWidgets = new PortletWidget()
            {
                PortletName = "AppPermissions",
                PortletIndex = 2,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.AppPermission
            };
            lstProtletWidgets.Add(protletWidgets);

            // Forms and DocTypes take their widget keys from the Forms resource class, not from
            // Apps.
            protletWidgets = new PortletWidget()
            {
                PortletName = "Forms",
                PortletIndex = 3,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Forms.Resources.Widgets.FormBuilderReport
            };
            lstProtletWidgets.Add(protletWidgets);

            protletWidgets = new PortletWidget()
            {
                PortletName = "DocTypes",
                PortletIndex = 4,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Forms.Resources.Widgets.DocTypes
            };
            lstProtletWidgets.Add(protletWidgets);

            // ChildApps shows a widget from the Apps resource class in the fifth portlet.
            protletWidgets = new PortletWidget()
            {
                PortletName = "ChildApps",
                PortletIndex = 5,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.ChildApps
            };
            lstProtletWidgets.Add(protletWidgets);

            // These portlets have no widget key.
            protletWidgets = new PortletWidget()
            {
                PortletName = "Activity Log",
                PortletIndex = 6,
                WidgetIndex = 1,
                WidgetUniqueId = null
            };
            lstProtletWidgets.Add(protletWidgets);

            protletWidgets = new PortletWidget()
            {
                PortletName = "Comments",
                PortletIndex = 7,
                WidgetIndex = 1,
                WidgetUniqueId = null
            };
            lstProtletWidgets.Add(protletWidgets);

            // Portlet 8 appears twice with the same name and index; WidgetIndex 1 and 2 put two
            // widgets in one portlet.
            protletWidgets = new PortletWidget()
            {
                PortletName = "SyncAppData",
                PortletIndex = 8,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.DataManipulationSettings
            };
            lstProtletWidgets.Add(protletWidgets);

            protletWidgets = new PortletWidget()
            {
                PortletName = "SyncAppData",
                PortletIndex = 8,
                WidgetIndex = 2,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.AppSyncSettings
            };
            lstProtletWidgets.Add(protletWidgets);
            // Returns nine entries spread over eight portlets, with PortletIndex running from 1 to
            // 8.
            return lstProtletWidgets;
        }

        /// <summary>
        /// These return null instead of empty lists, so callers must check for null.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        /// <summary>
        /// Also returns null, so App Builder declares no linked apps.
        /// </summary>
        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }
        /// <summary>
        /// The request argument is not read, and null is returned for any search.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }
        /// <summary>
        /// No seed data is written; success is reported for any installed app id.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            // Neither the request nor InstalledAppId is read; the response always carries the
            // literal message "Success".
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
}
