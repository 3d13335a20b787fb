/*
 * Describes the Providers app to the platform's app framework, following the same pattern as
 * IntegratorAppProvider. Constant properties give its name, icons, colour, group, report, view
 * role and default-widget text. Each Get method builds new lists of configuration entries, role
 * permissions and detail-page widgets. No fields hold state, so the members can be used in any
 * order. ParentAppKey names the Integrator app's key, linking this provider to that one. The
 * configuration entries are gated by role-setting keys that GetAppPermissions declares.
 */
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Apps.Providers;
using System.Collections.Generic;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Providers.AppProviders
{
    using AppKeys = Ellano.Platform.Integrations.Resources.AppKeys;
    using Forms = Ellano.Platform.Integrations.Resources.Forms;

    public class ProvidersAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Providers";
        /// <summary>
        /// The group is "Customization", while AppKey is AppKeys.Integrations, the same AppKey the
        /// Integrator app returns.
        /// </summary>
        public string GroupName => "Customization";
        public string AppImage => "fa fa-forumbee";
        public string IconName => "fa fa-forumbee";
        public Keys.UniqueKey UniqueId => Resources.Apps.Providers;
        public string Description => "This app is used to Create Providers for Integration";
        public string BackgroudColor => "violet";
        public bool InstallByDefault => true;
        public Keys.UniqueKey ParentReport => Reports.ProvidersReport;
        public Keys.UniqueKey ViewRoleSetting => RoleSettings.ViewProvider;
        public Keys.UniqueKey AppKey => AppKeys.Integrations;
        public Keys.UniqueKey DefaultWidget => null;
        /// <summary>
        /// The {{providername}} placeholder and the providerid name in DefaultWidgetParameters are
        /// plain strings returned verbatim, with no compile-time check against any field.
        /// DefaultWidget is null although this template text is supplied.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{providername}}</h5></div>";
        public string DefaultWidgetParameters => "providerid:=:recordid";

        /// <summary>
        /// UniqueKey and UniqueId both return Resources.Apps.Providers, so both interfaces identify
        /// this app by one key.
        /// </summary>
        public Keys.UniqueKey UniqueKey => Resources.Apps.Providers;

        /// <summary>
        /// Points at Resources.Apps.Integrator, the key IntegratorAppProvider returns as its own
        /// UniqueKey and UniqueId. Changing either side breaks the link between the two apps.
        /// </summary>
        public Keys.UniqueKey ParentAppKey => Resources.Apps.Integrator;

        /// <summary>
        /// Builds seven entries in a fixed order: Permissions, Notifications, CreateProvider,
        /// UpdateProvider, Export, Import and Change Status. Every entry asks for
        /// PermissionLevel.Administrator. The entries differ in gating role, placement under
        /// Settings or Menu, and whether they open a JS function, a notifications-type action or a
        /// form.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();
            // appConfig is reassigned to a new object before each Add, so each list element is a
            // distinct instance.
            var appConfig = new AppConfiguration
            {
                SettingName ="Permissions", RoleSetting = RoleSettings.AdministrateProvider, SettingUrl = "platform/permission/components/permissions.js", Permission = PermissionLevel.Administrator , UniqueKey = AppConfigurations.ProviderPermissions, SettingUrlType = Apps.Enums.SettingUrlType.JsFunction, AppConfigType = Themes.Enums.AppConfigType.Settings,JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };
            appConfigurations.Add(appConfig);
            appConfig = new AppConfiguration
            {
                SettingName = "Notifications", RoleSetting = RoleSettings.AdministrateProvider, SettingUrl = "", Permission = PermissionLevel.Administrator, UniqueKey = AppConfigurations.ProviderNotifications, SettingUrlType = Apps.Enums.SettingUrlType.Notifications, JsFunction = "",AppConfigType= Themes.Enums.AppConfigType.Settings
            };
            appConfigurations.Add(appConfig);
            // Create and Update share Forms.CreateProvider and SettingUrlType.JsForm, so one form
            // serves both. Create is under Settings with a plus icon, and Update is on the Menu
            // with a pencil icon.
            appConfig = new AppConfiguration
            {
                SettingName = "CreateProvider",
                RoleSetting = RoleSettings.CreateProvider,
                SettingUrl = "",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.CreateProvider,
                IsDefault = true,
                AppConfigType= Themes.Enums.AppConfigType.Settings,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateProvider,
                SettingUrlType = Apps.Enums.SettingUrlType.JsForm,
                Ungrouped = true

            };
            appConfigurations.Add(appConfig);
            appConfig = new AppConfiguration
            {
                SettingName = "UpdateProvider",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.UpdateProvider,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Menu,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateProvider,
                SettingUrlType = Apps.Enums.SettingUrlType.JsForm,
                Ungrouped = true

            };
            appConfigurations.Add(appConfig);
            // Export is gated by CreateProvider, not UpdateProvider, while Import and Change
            // Status below are gated by UpdateProvider. Export and Change Status load
            // createprovider.js and call exportProvider and changeStatus on the same component.
            appConfig = new AppConfiguration
            {
                SettingName = "Export",
                RoleSetting = RoleSettings.CreateProvider,
                SettingUrl = "platform/integrations/components/createprovider.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ExportProvider,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Menu,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.CreateProvider.Instance().exportProvider();",

            };
            appConfigurations.Add(appConfig);
            // Import loads a different script, provider.import.js, and calls importProvider on the
            // ProviderImport component. It is the only one of the three action entries placed
            // under Settings rather than on the Menu.
            appConfig = new AppConfiguration
            {
                SettingName = "Import",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "platform/integrations/components/provider.import.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ImportProvider,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Settings,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.ProviderImport.Instance().importProvider();",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);
            // Change Status is the only entry in either provider that sets AppName, and it names
            // this app's own key.
            appConfig = new AppConfiguration
            {
                SettingName = "Change Status",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "platform/integrations/components/createprovider.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ChangeProviderStatus,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Menu,
                AppName = Resources.Apps.Providers,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.CreateProvider.Instance().changeStatus()",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);
            // Callers receive the entries in the order they were added, because nothing here sorts
            // them.
            return appConfigurations;
        }

        /// <summary>
        /// Returns five permission definitions, one per role-setting key. Create and Administrate
        /// accept only Read or Administrator. View, Update and Delete also accept OwnRecords,
        /// AssignedRecords and GroupRecords. Delete uses SettingType.Dump. DeleteProvider is
        /// declared here but no configuration entry above is gated by it.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var appPermissions = new List<AppPermission>();
            // SystemName values must match the RoleSetting keys used in GetAppConfigurations, and
            // ViewProvider must match ViewRoleSetting, for entries to be tied to these
            // permissions.
            var appPermission = new AppPermission
            {
                Description = "Create New Provider",
                SettingName = "Create Provider",
                SystemName = RoleSettings.CreateProvider,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.Administrator
                },
                SettingType = Apps.Enums.SettingType.Create
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "View Provider Information",
                SettingName = "View Provider",
                SystemName = RoleSettings.ViewProvider,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Read
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Update Existing Provider",
                SettingName = "Update Provider",
                SystemName = RoleSettings.UpdateProvider,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Update
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Delete existing Provider",
                SettingName = "Delete Provider",
                SystemName = RoleSettings.DeleteProvider,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Dump
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Administrate Provider",
                SettingName = "Administrate Provider",
                SystemName = RoleSettings.AdministrateProvider,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.Administrator
                },
                SettingType = Apps.Enums.SettingType.Administrate
            };
            appPermissions.Add(appPermission);
            return appPermissions;
        }

        /// <summary>
        /// This method and the next three return null, not an empty list or response. Enumerating
        /// the result with foreach without a null check would throw NullReferenceException.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Reads neither request nor InstalledAppId and returns null.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {            
            return null;
        }

        /// <summary>
        /// Returns two widgets in the "Details" portlet at PortletIndex 1, where the Integrator app
        /// uses 0. ProviderDetails has WidgetIndex 1 and ServiceDetails has WidgetIndex 2.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var portletWidgets = new List<PortletWidget>();
            PortletWidget portletWidget = new PortletWidget
            {
                PortletName = "Details", PortletIndex = 1, WidgetIndex = 1, WidgetUniqueId = Widgets.ProviderDetails
            };
            portletWidgets.Add(portletWidget);
            portletWidget = new PortletWidget
            {
                PortletName = "Details", PortletIndex = 1, WidgetIndex = 2, WidgetUniqueId = Widgets.ServiceDetails
            };
            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }
    }

}
