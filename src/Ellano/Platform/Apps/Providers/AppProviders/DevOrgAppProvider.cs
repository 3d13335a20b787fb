/*
 * Describes the Dev Organizations app to the app framework as fixed values: display names, icon
 * classes, colour, parent app and report, and the role setting that gates viewing.
 * GetAppConfigurations lists the screens and actions the app offers, each gated by a RoleSettings
 * key, and GetAppPermissions declares those same keys with the levels they accept, so a setting
 * added or renamed in one method has to be matched in the other. Nothing is stored between calls,
 * and SeedData reports success without writing anything.
 */
namespace Ellano.Platform.Apps.Providers.AppProviders
{
    using System;
    using System.Collections.Generic;
    using Ellano.Platform.Apps.Enums;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;
    using Ellano.Platform.DevOrgs.Resources;
    using Ellano.Platform.Keys;
    using Ellano.Platform.Themes.Enums;

    public class DevOrgAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Dev Organizations";

        public string GroupName => "Customization";

        public string AppImage => "fa fa-at";

        public string IconName => "fa fa-at";

        public UniqueKey UniqueId =>Apps.DevOrgs;

        public string Description => "This app is used to create the DevOrg";

        public string BackgroudColor => "blue";

        public bool InstallByDefault => true;

        /// <summary>
        /// Places this app under the Modules app; ModuleAppProvider returns null here, which makes
        /// Modules the top of the three providers.
        /// </summary>
        public UniqueKey ParentAppKey => Apps.Modules;

        public UniqueKey ParentReport => Reports.DevOrgs;

        /// <summary>
        /// ViewDevOrg also appears in GetAppPermissions as the View-type setting, so this property
        /// and that entry name the same setting.
        /// </summary>
        public UniqueKey ViewRoleSetting => RoleSettings.ViewDevOrg;

        public UniqueKey AppKey => AppKeys.DevOrgs;

        /// <summary>
        /// Null, so anything reading DefaultWidget has to cope with no widget key; the two strings
        /// below are the only widget details this class gives.
        /// </summary>
        public UniqueKey DefaultWidget => null;

        /// <summary>
        /// One heading holding the double-brace placeholder {{devorgname}}; the attributes use
        /// single quotes so the HTML fits inside a C# string literal without escaping.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{devorgname}}</h5></div>";

        public string DefaultWidgetParameters => "devorgid:=:recordid";

        public UniqueKey UniqueKey => Apps.DevOrgs;

        /// <summary>
        /// Returns four entries in this order: Permissions, Notifications, CreateDevOrg,
        /// UpdateDevOrg. One variable is reused, but each Add stores the current object before the
        /// variable is pointed at a new one, so the list ends with four distinct objects. A new
        /// list is built on every call.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();
            // The only entry here with both a script path and a JsFunction, which matches its
            // FunctionCall SettingUrlType.
            var appConfiguration = new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateDevOrg,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.DevOrgPermission,
                SettingUrlType = SettingUrlType.FunctionCall,
                AppConfigType = AppConfigType.Configuration,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };           

            appConfigurations.Add(appConfiguration);
            // SettingUrl and JsFunction are empty and the type is Menu; Ungrouped is not set, so
            // it keeps the AppConfiguration default.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateDevOrg,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.DevOrgNotifications,
                SettingUrlType = SettingUrlType.Menu,
                JsFunction = "",
                AppConfigType = AppConfigType.Configuration
            };

            appConfigurations.Add(appConfiguration);
            appConfiguration = new AppConfiguration()
            {
                SettingName = "CreateDevOrg",
                RoleSetting = RoleSettings.CreateDevOrg,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.createDevOrg,
                IsDefault = true,
                AppConfigType = AppConfigType.Configuration,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateDevOrg,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            // Points at the same form as the create entry, Forms.CreateDevOrg; it differs in its
            // role setting, its EditDevOrg key, the Action config type and the pencil icon.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "UpdateDevOrg",
                RoleSetting = RoleSettings.UpdateDevOrg,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.EditDevOrg,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateDevOrg,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            return appConfigurations;
        }

        /// <summary>
        /// Declares five settings, one per RoleSettings key for this app, each with its own
        /// SettingType. Create and Administrate accept Read and Create, while View, Update and
        /// Delete accept Read, Update, Delete and ReadOwn.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var appPermissions = new List<AppPermission>();
            var appPermission = new AppPermission()
            {
                Description = "Create New DevOrg",
                SettingName = "Create DevOrg",
                SystemName = RoleSettings.CreateDevOrg,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Create },
                SettingType = SettingType.Add
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "View DevOrg Information",
                SettingName = "View DevOrg",
                SystemName = RoleSettings.ViewDevOrg,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.View
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Update Existing DevOrg",
                SettingName = "Update DevOrg",
                SystemName = RoleSettings.UpdateDevOrg,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Edit
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Delete existing DevOrg",
                SettingName = "Delete DevOrg",
                SystemName = RoleSettings.DeleteDevOrg,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Delete
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Administrate DevOrg",
                SettingName = "Administrate DevOrg",
                SystemName = RoleSettings.AdministrateDevOrg,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read,  PermissionLevel.Create },
                SettingType = SettingType.Administrate
            };

            appPermissions.Add(appPermission);
            return appPermissions;
        }

        /// <summary>
        /// Returns null rather than an empty list, so a caller must null-check before iterating;
        /// GetLinkedApps and GetSearchResults below do the same.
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

        public List<PortletWidget> GetPortletWidgets()
        {
            var portletWidgets = new List<PortletWidget>();
            var portletWidget = new PortletWidget()
                {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.DevOrgDetails
                };

            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }

        /// <summary>
        /// Ignores both the request and InstalledAppId and creates no records; the only effect is a
        /// success response carrying the message "Success".
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
