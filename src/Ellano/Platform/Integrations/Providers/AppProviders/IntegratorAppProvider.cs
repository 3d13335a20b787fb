/*
 * Describes the Integrator app to the platform's app framework. Expression-bodied properties
 * return its fixed name, icons, colour, group, report, view role and default-widget text. The Get
 * methods build new lists of its configuration entries, role permissions and detail-page widgets
 * on each call. No state is kept in fields, so the members can be read or called in any order and
 * repeatedly. The role-setting keys named by the configuration entries are the keys that
 * GetAppPermissions declares, which ties each entry to a grantable permission.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Integrations.Resources;

namespace Ellano.Platform.Integrations.Providers.AppProviders
{
    using AppKeys = Ellano.Platform.Integrations.Resources.AppKeys;
    using Forms = Ellano.Platform.Integrations.Resources.Forms;

    public class IntegratorAppProvider: IAppProvider,IAppConfiguration
    {
        public string FriendlyName => "Integrator";
        public string GroupName => "Integrations";
        public string AppImage => "fa fa-barcode";
        public string IconName => "fa fa-barcode";
        public Keys.UniqueKey UniqueId => Resources.Apps.Integrator;
        public string Description => "This app is used for Integrators";
        public string BackgroudColor => "indigo";
        public bool InstallByDefault => true;
        public Keys.UniqueKey ParentReport => Resources.Reports.IntegratorReport;
        /// <summary>
        /// ViewRoleSetting is the same key that GetAppPermissions registers as "View Integrator",
        /// whose allowed levels are Read plus the OwnRecords, AssignedRecords and GroupRecords
        /// scopes.
        /// </summary>
        public Keys.UniqueKey ViewRoleSetting => Resources.RoleSettings.ViewIntegrator;
        public Keys.UniqueKey AppKey => AppKeys.Integrations;
        public Keys.UniqueKey DefaultWidget => null;
        /// <summary>
        /// The template placeholder {{integratorname}} and the field name integratorid in
        /// DefaultWidgetParameters are plain strings returned verbatim, so the compiler cannot
        /// catch a renamed field. DefaultWidget is null even though this template text is supplied.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{integratorname}}</h5></div>";
        public string DefaultWidgetParameters => "integratorid:=:recordid";
       
        /// <summary>
        /// UniqueKey returns the same key as UniqueId, so both interfaces identify this app as
        /// Resources.Apps.Integrator. ProvidersAppProvider returns this key as its ParentAppKey, so
        /// changing it breaks that link.
        /// </summary>
        public Keys.UniqueKey UniqueKey => Resources.Apps.Integrator;

        /// <summary>
        /// A null parent key here contrasts with ProvidersAppProvider, which names this app as its
        /// parent.
        /// </summary>
        public Keys.UniqueKey ParentAppKey => null;

        /// <summary>
        /// Builds seven entries in a fixed order: Permissions, Notifications, CreateIntegrator,
        /// UpdateIntegrator, Re-Generate Session, Re-Initiate Api and ApiQueue. Every entry asks
        /// for PermissionLevel.Administrator. The entries differ in the role setting that gates
        /// them, whether they appear under Settings or Menu, and how they open: a JS function, a
        /// notifications-type action, or a form.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();
            // The variable appConfig is reassigned to a newly created object before each Add, so
            // every list element is a distinct instance and later assignments do not alter entries
            // already added.
            var appConfig = new AppConfiguration
            {
                SettingName ="Permissions", RoleSetting = RoleSettings.AdministrateIntegrator, SettingUrl = "platform/permission/components/permissions.js", Permission = PermissionLevel.Administrator , UniqueKey = AppConfigurations.IntegratorPermissions, SettingUrlType = Apps.Enums.SettingUrlType.JsFunction, AppConfigType = Themes.Enums.AppConfigType.Settings,JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };
            appConfigurations.Add(appConfig);
            // SettingUrl and JsFunction are empty strings here; only the SettingUrlType and key
            // distinguish this entry from the Permissions one.
            appConfig = new AppConfiguration
            {
                SettingName = "Notifications", RoleSetting = RoleSettings.AdministrateIntegrator, SettingUrl = "", Permission = PermissionLevel.Administrator, UniqueKey = AppConfigurations.IntegratorNotifications, SettingUrlType = Apps.Enums.SettingUrlType.Notifications, JsFunction = "",AppConfigType= Themes.Enums.AppConfigType.Settings
            };
            appConfigurations.Add(appConfig);
            // Create and Update both point at Forms.CreateIntegrator with SettingUrlType.JsForm,
            // so one form serves both actions. Create sits under Settings with a plus icon and
            // Update under Menu with a pencil icon, and each is gated by its own role setting.
            appConfig = new AppConfiguration
            {
                SettingName = "CreateIntegrator",
                RoleSetting = RoleSettings.CreateIntegrator,
                SettingUrl = "",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.CreateIntegrator,
                IsDefault = true,
                AppConfigType= Themes.Enums.AppConfigType.Settings,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateIntegrator,
                SettingUrlType = Apps.Enums.SettingUrlType.JsForm,
                Ungrouped = true

            };
            appConfigurations.Add(appConfig);
            appConfig = new AppConfiguration
            {
                SettingName = "UpdateIntegrator",
                RoleSetting = RoleSettings.UpdateIntegrator,
                SettingUrl = "",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.UpdateIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Menu,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateIntegrator,
                SettingUrlType = Apps.Enums.SettingUrlType.JsForm,
                Ungrouped = true

            };
            appConfigurations.Add(appConfig);
            // This entry and the next two all load createintegrator.js and call a different method
            // on the same component: regenerateSession, reInitiateApi and changeQueueStatus. All
            // three are gated by AdministrateIntegrator. Of the three, only Re-Generate Session is
            // placed on the Menu rather than under Settings.
            appConfig = new AppConfiguration
            {
                SettingName = "Re-Generate Session",
                RoleSetting = RoleSettings.AdministrateIntegrator,
                SettingUrl = "platform/integrations/components/createintegrator.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ReGenerateSession,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Menu,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.CreateIntegrator.Instance().regenerateSession();"

            };
            appConfigurations.Add(appConfig);
            appConfig = new AppConfiguration
            {
                SettingName = "Re-Initiate Api",
                RoleSetting = RoleSettings.AdministrateIntegrator,
                SettingUrl = "platform/integrations/components/createintegrator.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ReInitiateApi,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Settings,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.CreateIntegrator.Instance().reInitiateApi();"

            };
            appConfigurations.Add(appConfig);
            appConfig = new AppConfiguration
            {
                SettingName = "ApiQueue (IP to Draft)",
                RoleSetting = RoleSettings.AdministrateIntegrator,
                SettingUrl = "platform/integrations/components/createintegrator.js",
                Permission = PermissionLevel.Administrator,
                UniqueKey = AppConfigurations.ChangeQueueStatus,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.Settings,
                SettingUrlType = Apps.Enums.SettingUrlType.Notifications,
                JsFunction = "Ellano.Platform.Integrations.Components.CreateIntegrator.Instance().changeQueueStatus();"

            };
            appConfigurations.Add(appConfig);
            

            // Adding or reordering entries changes the list callers receive, because nothing here
            // sorts it.
            return appConfigurations;
        }

        /// <summary>
        /// Returns five permission definitions, one per role-setting key. Create and Administrate
        /// accept only Read or Administrator. View, Update and Delete accept Read plus the
        /// record-scoped OwnRecords, AssignedRecords and GroupRecords levels. Delete is typed as
        /// SettingType.Dump. DeleteIntegrator is declared here although no configuration entry
        /// above uses it.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();
            // Each SystemName must match a RoleSetting used in GetAppConfigurations or
            // ViewRoleSetting for that entry to be tied to this permission. CreateIntegrator,
            // UpdateIntegrator and AdministrateIntegrator all appear above.
            AppPermission appPermission = new AppPermission
            {
                Description = "Create New Integrator",
                SettingName = "Create Integrator",
                SystemName = RoleSettings.CreateIntegrator,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.Administrator
                },
                SettingType = Apps.Enums.SettingType.Create
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "View Integrator Information",
                SettingName = "View Integrator",
                SystemName = RoleSettings.ViewIntegrator,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Read
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Update Existing Integrator",
                SettingName = "Update Integrator",
                SystemName = RoleSettings.UpdateIntegrator,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Update
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Delete existing Integrator",
                SettingName = "Delete Integrator",
                SystemName = RoleSettings.DeleteIntegrator,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Read,PermissionLevel.OwnRecords,PermissionLevel.AssignedRecords,PermissionLevel.GroupRecords
                },
                SettingType = Apps.Enums.SettingType.Dump
            };
            appPermissions.Add(appPermission);
            appPermission = new AppPermission
            {
                Description = "Administrate Integrator",
                SettingName = "Administrate Integrator",
                SystemName = RoleSettings.AdministrateIntegrator,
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
        /// This method and the next three return null rather than an empty list or response. A
        /// caller that enumerates the result with foreach, without a null check, would get a
        /// NullReferenceException.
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
        /// Returns two widgets, both in the "Details" portlet at PortletIndex 0. IntegratorDetails
        /// has WidgetIndex 1 and CreateServiceIntegrator has WidgetIndex 2. ProvidersAppProvider
        /// uses PortletIndex 1 for its own Details widgets.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var portletWidgets = new List<PortletWidget>();
            PortletWidget portletWidget = new PortletWidget
            {
                PortletName = "Details", PortletIndex = 0, WidgetIndex = 1, WidgetUniqueId = Widgets.IntegratorDetails
            };
            portletWidgets.Add(portletWidget);
            portletWidget = new PortletWidget
            {
                PortletName = "Details", PortletIndex = 0, WidgetIndex = 2, WidgetUniqueId = Widgets.CreateServiceIntegrator
            };
            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }
    }
}
