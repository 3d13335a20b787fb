/*
 * Describes the Module Types app to the app framework through constant properties and a few
 * list-building methods, nesting it under the Modules app through ParentAppKey. The configuration
 * entries from GetAppConfigurations are each gated by a ModuleType role setting that
 * GetAppPermissions also declares, so the two lists change together. Both methods return a new
 * list per call. The lookup and seeding methods return null or an unconditional success.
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

    public class ModuleTypeAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Module Types";

        public string GroupName => "Customization";

        public string AppImage => "fa fa-at";

        public string IconName => "fa fa-at";

        /// <summary>
        /// Same key as UniqueKey below; both must change together to keep a single identity for
        /// this app.
        /// </summary>
        public UniqueKey UniqueId =>Apps.ModuleTypes;

        public string Description => "This app is used to create the ModuleType";

        public string BackgroudColor => "brown";

        public bool InstallByDefault => true;

        /// <summary>
        /// Makes this app a child of Apps.Modules, whose own provider has no parent.
        /// </summary>
        public UniqueKey ParentAppKey =>Apps.Modules;

        public UniqueKey ParentReport => Reports.ModuleTypes;

        /// <summary>
        /// ViewModuleType matches the View-type entry that GetAppPermissions declares.
        /// </summary>
        public UniqueKey ViewRoleSetting => RoleSettings.ViewModuleType;

        public UniqueKey AppKey => AppKeys.ModuleTypes;

        public UniqueKey DefaultWidget => null;

        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{moduletypename}}</h5></div>";

        /// <summary>
        /// Three colon-separated parts: moduletypeid, =, and recordid.
        /// </summary>
        public string DefaultWidgetParameters => "moduletypeid:=:recordid";

        public UniqueKey UniqueKey =>Apps.ModuleTypes;

        /// <summary>
        /// Adds Permissions, Notifications, CreateModuleType and UpdateModuleType in that order to
        /// a list built fresh on each call. The single variable is reassigned only after each Add,
        /// so every object reaches the list.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();
            // Unlike the matching entries in the DevOrg and Module providers, this one does not
            // set Ungrouped, so it keeps the AppConfiguration default. It pairs the permissions.js
            // path with a JsFunction under the FunctionCall type.
            var appConfiguration = new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateModuleType,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.ModuleTypePermission,
                SettingUrlType = SettingUrlType.FunctionCall,
                AppConfigType = AppConfigType.Configuration,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };           

            appConfigurations.Add(appConfiguration);
            // Menu-type entry with empty SettingUrl and JsFunction, gated by
            // AdministrateModuleType like the Permissions entry.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateModuleType,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.ModuleTypeNotifications,
                SettingUrlType = SettingUrlType.Menu,
                JsFunction = "",
                AppConfigType = AppConfigType.Configuration
            };

            appConfigurations.Add(appConfiguration);
            // IsDefault form entry opening Forms.CreateModuleType, typed as Configuration and
            // gated by CreateModuleType.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "CreateModuleType",
                RoleSetting = RoleSettings.CreateModuleType,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.createModuleType,
                IsDefault = true,
                AppConfigType = AppConfigType.Configuration,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateModuleType,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            // Opens the same form key as the create entry; its role setting, its EditModuleType
            // key, the Action type and the pencil icon are what differ.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "UpdateModuleType",
                RoleSetting = RoleSettings.UpdateModuleType,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.EditModuleType,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateModuleType,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            return appConfigurations;
        }

        /// <summary>
        /// Five settings, one for each SettingType. Create and Administrate accept only Read and
        /// Create; View, Update and Delete each accept Read, Update, Delete and ReadOwn.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var appPermissions = new List<AppPermission>();
            var appPermission = new AppPermission()
            {
                Description = "Create New ModuleType",
                SettingName = "Create ModuleType",
                SystemName = RoleSettings.CreateModuleType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Create },
                SettingType = SettingType.Add
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "View ModuleType Information",
                SettingName = "View ModuleType",
                SystemName = RoleSettings.ViewModuleType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.View
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Update Existing ModuleType",
                SettingName = "Update ModuleType",
                SystemName = RoleSettings.UpdateModuleType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Edit
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Delete existing ModuleType",
                SettingName = "Delete ModuleType",
                SystemName = RoleSettings.DeleteModuleType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Delete
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Administrate ModuleType",
                SettingName = "Administrate ModuleType",
                SystemName = RoleSettings.AdministrateModuleType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read,  PermissionLevel.Create },
                SettingType = SettingType.Administrate
            };

            appPermissions.Add(appPermission);
            return appPermissions;
        }

        /// <summary>
        /// Null, not an empty list, is returned here and by GetLinkedApps and GetSearchResults;
        /// callers have to check before iterating.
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
        /// Builds one Details portlet whose only widget, at index 1 in portlet 1, is
        /// Widgets.ModuleTypeDetails.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var portletWidgets = new List<PortletWidget>();
            var portletWidget = new PortletWidget()
                {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.ModuleTypeDetails
                };

            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }

        /// <summary>
        /// Request and InstalledAppId go unused and nothing is seeded; the result is always a
        /// success response with the message "Success".
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
