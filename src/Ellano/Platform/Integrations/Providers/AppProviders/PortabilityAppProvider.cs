/*
 * Describes the Portability Providers app to the platform by returning fixed values: its identity
 * keys, display strings, default widget markup, configuration actions, permission settings and
 * portlet layout. Nothing is stored between calls, and each list method builds new objects from
 * literals on every call, so the members can be read in any order. The keys tie together across
 * methods: most configuration actions check a role setting that GetAppPermissions declares, and
 * ViewRoleSetting points at one of those settings. The one exception is Import/Export, which
 * checks a role setting from the Integrations resources. Several members return null instead of an
 * empty list. The layout follows SourceAppProvider, with extra record-level actions and two
 * portlets.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Integrations.Providers.AppProviders
{
    /// <summary>
    /// Declares the Portability Providers app, which sits under the Integrator app from the
    /// Integrations resources and keeps its own keys in the Portability resources.
    /// </summary>
    public class PortabilityAppProvider : IAppProvider, IAppConfiguration
    {
        #region Implementation of IAppProvider
        public string FriendlyName => "Portability Providers";
        public string GroupName => "Integrations";
        /// <summary>
        /// AppImage and IconName hold the same icon class. Both are get-only auto-properties whose
        /// values are fixed when the object is created, while the expression-bodied members around
        /// them are evaluated on each read.
        /// </summary>
        public string AppImage { get; } = "fa fa-barcode";
        public string IconName { get; } = "fa fa-barcode";

        /// <summary>
        /// The same key as UniqueKey below. Changing one without the other would give the app two
        /// different identities.
        /// </summary>
        public UniqueKey UniqueId => Portability.Resources.Apps.Portability;
        public string Description => "This app is used for create portability provider";
        public string BackgroudColor { get; } = "green";
        public bool InstallByDefault => true;
        /// <summary>
        /// Like every key here except ParentAppKey and the Import/Export role setting, this one
        /// comes from the Portability resources.
        /// </summary>
        public UniqueKey ParentReport => Portability.Resources.Reports.Portability;
        /// <summary>
        /// ViewPortability is the View entry declared in GetAppPermissions. Its allowed levels
        /// there are Deny, Basic, Advanced and Expert.
        /// </summary>
        public UniqueKey ViewRoleSetting => Portability.Resources.RoleSettings.ViewPortability;
        public UniqueKey AppKey => Portability.Resources.AppKeys.Portability;
        /// <summary>
        /// No default widget key is given, although a template text and parameters are supplied
        /// below.
        /// </summary>
        public UniqueKey DefaultWidget => null;
        /// <summary>
        /// The {{portabilityprovidername}} placeholder is filled for the record passed through the
        /// portabilityproviderid parameter below.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{portabilityprovidername}}</h5></div>";
        /// <summary>
        /// Maps the widget's record id onto portabilityproviderid.
        /// </summary>
        public string DefaultWidgetParameters => "portabilityproviderid:=:recordid";
        /// <summary>
        /// The same key as UniqueId above, so the two must stay in step.
        /// </summary>
        public UniqueKey UniqueKey => Portability.Resources.Apps.Portability;
        /// <summary>
        /// The parent key comes from the Integrations resources, unlike the other keys here, so
        /// this app is listed under Integrator.
        /// </summary>
        public UniqueKey ParentAppKey => Integrations.Resources.Apps.Integrator;

        /// <summary>
        /// Returns seven actions, all requiring FullControl on their role setting.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            // A new list is built on each call, so a caller that changes the returned list does
            // not affect later calls.
            var configs = new List<AppConfiguration>();
            // The Permissions entry is Javascript-typed. It names the permissions script in
            // SettingUrl and the function to call in JsFunction, and it is gated by
            // AdministratePortability.
            var permissionConfig = new AppConfiguration
            {
                SettingName= "Permissions",
                RoleSetting = Portability.Resources.RoleSettings.AdministratePortability,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.PortabilityPermission,
                SettingUrlType = SettingUrlType.Javascript,
                AppConfigType = AppConfigType.Application,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };
            configs.Add(permissionConfig);
            // Notifications shares the AdministratePortability gate with Permissions but has an
            // empty SettingUrl and JsFunction under the CsScript type. Neither this entry nor
            // Permissions sets IsDefault, Icon or Ungrouped.
            permissionConfig = new AppConfiguration
            {
                SettingName = "Notifications",
                RoleSetting = Portability.Resources.RoleSettings.AdministratePortability,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.PortabilityNotifications,
                SettingUrlType = SettingUrlType.CsScript,
                JsFunction = "",
                AppConfigType = AppConfigType.Application
            };
            configs.Add(permissionConfig);
            // The Create action is Form-typed at Application level, so it opens the
            // CreatePortability form without a selected record. It is gated by the
            // CreatePortability role setting.
            permissionConfig = new AppConfiguration
            {
                SettingName= "CreatePortability",
                RoleSetting = Portability.Resources.RoleSettings.CreatePortability,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.CreatePortability,
                IsDefault = true,
                AppConfigType = AppConfigType.Application,
                Icon = "fa fa-plus",
                FormUniqueKey = Portability.Resources.Forms.CreatePortability,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };
            // At this point the list holds three entries: Permissions, Notifications and
            // CreatePortability.
            configs.Add(permissionConfig);
            // Edit reuses the CreatePortability form at Record level, so it opens for the selected
            // provider.
            permissionConfig = new AppConfiguration
            {
                SettingName= "Edit",
                RoleSetting = Portability.Resources.RoleSettings.UpdatePortability,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.UpdatePortability,
                IsDefault = true,
                AppConfigType = AppConfigType.Record,
                Icon = "fa fa-pencil",
                FormUniqueKey = Portability.Resources.Forms.CreatePortability,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };
            configs.Add(permissionConfig);
            // Export and Download Data are gated by the CreatePortability role setting, not
            // UpdatePortability, and both run against a single record.
            permissionConfig = new AppConfiguration
            {
                SettingName = "Export",
                RoleSetting = Portability.Resources.RoleSettings.CreatePortability,
                SettingUrl = "platform/portability/components/importandexport.js",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.Export,
                IsDefault = true,
                AppConfigType = AppConfigType.Record,
                SettingUrlType = SettingUrlType.CsScript,
                JsFunction = "Ellano.Platform.Portability.Components.ProviderImportAndExport.Instance().exportProvider();"
            };
            // Export is added fifth and Download Data sixth. Each is a new object, so reusing the
            // variable does not alter entries already in the list.
            configs.Add(permissionConfig);
            // Shares the import/export script with Export; only the function that runs differs.
            permissionConfig = new AppConfiguration
            {
                SettingName = "Download Data",
                RoleSetting = Portability.Resources.RoleSettings.CreatePortability,
                SettingUrl = "platform/portability/components/importandexport.js",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.DownloadReport,
                IsDefault = true,
                AppConfigType = AppConfigType.Record,
                SettingUrlType = SettingUrlType.CsScript,
                JsFunction = "Ellano.Platform.Portability.Components.ProviderImportAndExport.Instance().downloaddata();"
            };
            configs.Add(permissionConfig);
            // The application-wide Import/Export action is gated by the Integrations
            // UpdateProvider role setting, so access to it is not controlled by this app's own
            // permissions.
            permissionConfig = new AppConfiguration
            {
                SettingName = "Import/Export",
                RoleSetting = Integrations.Resources.RoleSettings.UpdateProvider,
                SettingUrl = "platform/portability/components/importandexport.js",
                Permission = PermissionLevel.FullControl,
                UniqueKey = Portability.Resources.AppConfigurations.ImportAndExportAll,
                IsDefault = true,
                AppConfigType = AppConfigType.Application,
                SettingUrlType = SettingUrlType.CsScript,
                JsFunction = "Ellano.Platform.Portability.Components.ProviderImportAndExport.Instance().init();"
            };
            configs.Add(permissionConfig);
            // The final order is Permissions, Notifications, CreatePortability, Edit, Export,
            // Download Data and Import/Export, which is seven entries in the order they were
            // added.
            return configs;
        }

        /// <summary>
        /// As in the Sources app, Create and Administrate allow only Deny or FullControl; View,
        /// Update and Delete allow Basic, Advanced or Expert as well.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            // The method declares five settings, one for each SettingType: Create, View, Update,
            // Delete and Administrate.
            var permissions = new List<AppPermission>();
            // SystemName carries the role-setting key. GetAppConfigurations and ViewRoleSetting
            // refer to the same keys, which links these settings to the actions and the view
            // check.
            var appPermission = new AppPermission
            {
                Description = "Create New Portability",
                SettingName = "Create Portability",
                SystemName = Portability.Resources.RoleSettings.CreatePortability,
                ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.FullControl
                    },
                SettingType = SettingType.Create
            };
            permissions.Add(appPermission);

            // View, Update and Delete each list four levels. Deny comes first, followed by three
            // graded levels, and FullControl is not offered.
            appPermission = new AppPermission()
            {
                Description = "View Portability Information",
                SettingName = "View Portability",
                SystemName = Portability.Resources.RoleSettings.ViewPortability,
                ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                SettingType = SettingType.View
            };
            permissions.Add(appPermission);

            appPermission = new AppPermission()
            {
                Description = "Update Existing Portability",
                SettingName = "Update Portability",
                SystemName = Portability.Resources.RoleSettings.UpdatePortability,
                ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                SettingType = SettingType.Update
            };
            permissions.Add(appPermission);

            // DeletePortability appears only here. None of the configuration actions is gated by
            // it.
            appPermission = new AppPermission()
            {
                Description = "Delete existing Portability",
                SettingName = "Delete Portability",
                SystemName = Portability.Resources.RoleSettings.DeletePortability,
                ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                SettingType = SettingType.Delete
            };
            permissions.Add(appPermission);

            // AdministratePortability is the role setting behind the Permissions and Notifications
            // actions.
            appPermission = new AppPermission()
            {
                Description = "Administrate Portability",
                SettingName = "Administrate Portability",
                SystemName = Portability.Resources.RoleSettings.AdministratePortability,
                ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.FullControl
                    },
                SettingType = SettingType.Administrate
            };
            permissions.Add(appPermission);

            // The returned list runs in the order Create, View, Update, Delete, Administrate.
            return permissions;
        }

        /// <summary>
        /// Null is returned, not an empty list; callers must handle null.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        /// <summary>
        /// Returns null, the same as GetDependencies, so callers must check for null.
        /// </summary>
        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// The request is not read, and the result is always null.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Both parameters are ignored and null is returned, so installing the app seeds no data.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Two portlets, each holding one widget at index 1: the import/export view in portlet 1
        /// and the imports log in portlet 2.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            // Portlets are numbered from 1, and each holds a single widget at WidgetIndex 1.
            var widgets = new List<PortletWidget>();
            // The first portlet holds the ImportExportDefault widget under the name Import/Export.
            var widget = new PortletWidget()
            {
                PortletName ="Import/Export",
                PortletIndex = 1,
                WidgetIndex =1,
                WidgetUniqueId =Portability.Resources.Widgets.ImportExportDefault
            };
            widgets.Add(widget);
            // The second portlet holds the PortabilityImports widget under the name Show Log.
            widget = new PortletWidget()
            {
                PortletName = "Show Log",
                PortletIndex = 2,
                WidgetIndex = 1,
                WidgetUniqueId = Portability.Resources.Widgets.PortabilityImports
            };
            widgets.Add(widget);
            // Returns two entries in portlet order: Import/Export, then Show Log.
            return widgets;
        }
    }
}
