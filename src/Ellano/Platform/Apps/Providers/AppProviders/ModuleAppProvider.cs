/*
 * Describes the Modules app to the app framework: names, icons, colour, report, view role setting
 * and default-widget text, all as constants. It is the root of its group, since its ParentAppKey
 * is null while the DevOrg and ModuleType providers name Apps.Modules as their parent.
 * GetAppConfigurations and GetAppPermissions build new lists on each call and share the same
 * Module role settings. The remaining methods return null or a fixed success.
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

    public class ModuleAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Modules";

        public string GroupName => "Customization";

        /// <summary>
        /// AppImage and IconName hold the same Font Awesome class pair, so changing the icon means
        /// changing both.
        /// </summary>
        public string AppImage => "fa fa-at";

        public string IconName => "fa fa-at";

        /// <summary>
        /// Returns the same key as UniqueKey further down; keep the two equal so the app carries
        /// one key.
        /// </summary>
        public UniqueKey UniqueId =>Apps.Modules;

        public string Description => "This app is used to create the Module";

        public string BackgroudColor => "orange";

        public bool InstallByDefault => true;

        /// <summary>
        /// Null makes Modules the parent-less app here; the other two providers in this group point
        /// their ParentAppKey at Apps.Modules.
        /// </summary>
        public UniqueKey ParentAppKey => null;

        public UniqueKey ParentReport => Reports.Modules;

        public UniqueKey ViewRoleSetting => RoleSettings.ViewModule;

        public UniqueKey AppKey => AppKeys.Modules;

        public UniqueKey DefaultWidget => null;

        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{modulename}}</h5></div>";

        /// <summary>
        /// Colon-separated triple of moduleid, =, and recordid, in the same shape the sibling
        /// providers use with their own id field.
        /// </summary>
        public string DefaultWidgetParameters => "moduleid:=:recordid";

        public UniqueKey UniqueKey =>Apps.Modules;

        /// <summary>
        /// Builds four entries: the Permissions and Notifications entries need AdministrateModule,
        /// the create entry needs CreateModule and the update entry needs UpdateModule. Each of
        /// these keys is declared in GetAppPermissions.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();
            // Sets Ungrouped to false explicitly, while the Notifications entry below leaves it
            // unset.
            var appConfiguration = new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateModule,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.ModulePermission,
                SettingUrlType = SettingUrlType.FunctionCall,
                AppConfigType = AppConfigType.Configuration,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };           

            appConfigurations.Add(appConfiguration);
            appConfiguration = new AppConfiguration()
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateModule,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.ModuleNotifications,
                SettingUrlType = SettingUrlType.Menu,
                JsFunction = "",
                AppConfigType = AppConfigType.Configuration
            };

            appConfigurations.Add(appConfiguration);
            // Form entry marked IsDefault, opening Forms.CreateModule with the plus icon and typed
            // as Configuration.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "CreateModule",
                RoleSetting = RoleSettings.CreateModule,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.createModule,
                IsDefault = true,
                AppConfigType = AppConfigType.Configuration,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateModule,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            // Reuses Forms.CreateModule, the same form key as the create entry; the Action config
            // type, EditModule key, UpdateModule setting and pencil icon tell the two entries
            // apart.
            appConfiguration = new AppConfiguration()
            {
                SettingName = "UpdateModule",
                RoleSetting = RoleSettings.UpdateModule,
                SettingUrl = "",
                Permission = PermissionLevel.Create,
                UniqueKey = AppConfigurations.EditModule,
                IsDefault = true,
                AppConfigType = AppConfigType.Action,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateModule,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };

            appConfigurations.Add(appConfiguration);
            return appConfigurations;
        }

        /// <summary>
        /// Returns five AppPermission entries, one per SettingType: Add, View, Edit, Delete and
        /// Administrate. The Add and Administrate settings offer only Read and Create; the other
        /// three offer Read, Update, Delete and ReadOwn.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var appPermissions = new List<AppPermission>();
            var appPermission = new AppPermission()
            {
                Description = "Create New Module",
                SettingName = "Create Module",
                SystemName = RoleSettings.CreateModule,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Create },
                SettingType = SettingType.Add
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "View Module Information",
                SettingName = "View Module",
                SystemName = RoleSettings.ViewModule,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.View
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Update Existing Module",
                SettingName = "Update Module",
                SystemName = RoleSettings.UpdateModule,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Edit
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Delete existing Module",
                SettingName = "Delete Module",
                SystemName = RoleSettings.DeleteModule,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Update, PermissionLevel.Delete, PermissionLevel.ReadOwn },
                SettingType = SettingType.Delete
            };

            appPermissions.Add(appPermission);
            appPermission = new AppPermission()
            {
                Description = "Administrate Module",
                SettingName = "Administrate Module",
                SystemName = RoleSettings.AdministrateModule,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read,  PermissionLevel.Create },
                SettingType = SettingType.Administrate
            };

            appPermissions.Add(appPermission);
            return appPermissions;
        }

        /// <summary>
        /// Yields null, not an empty list; code iterating the result must check for null first.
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
        /// The request is never read; null comes back for any input.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// One Details portlet, with both PortletIndex and WidgetIndex set to 1, showing
        /// Widgets.ModuleDetails.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var portletWidgets = new List<PortletWidget>();
            var portletWidget = new PortletWidget()
                {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.ModuleDetails
                };

            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }

        /// <summary>
        /// Neither argument is used and no data is written; every call returns a success response
        /// with the message "Success".
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
