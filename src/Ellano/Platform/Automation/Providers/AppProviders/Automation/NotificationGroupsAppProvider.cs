/*
 * Describes the notification groups module to the app framework entirely as fixed data:
 * installation properties, toolbar and admin configurations, and role permissions. Every member
 * returns a constant or a newly built list, so there is no shared state and the calls can come in
 * any order. The lists are linked by key: the Create and Edit configurations are gated by the same
 * role settings that GetAppPermissions declares as SystemName, and ViewRoleSetting matches the
 * View permission. Some list methods return null and others return empty lists, so callers must
 * handle both.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using AutomationResources = Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.AppProviders.Automation
{
    /// <summary>
    /// Declares the notification groups module, which shares its icon image with notification
    /// rules.
    /// </summary>
    public class NotificationGroupsAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Installation Property
        public string FriendlyName => "Notification Groups";

        public string GroupName => "Customization";

        public string AppImage
        {
            get => "Tenants/default/icons/notificationrule.png";
        }

        public string IconName
        {
            get => "fa fa-users";
        }

        public UniqueKey UniqueId
        {
            get => AutomationResources.Apps.NotificationGroups;
        }

        public string Description
        {
            get => "Notification Groups data";
        }

        public string BackgroudColor => "red";
        public bool InstallByDefault => true;

        public UniqueKey ParentReport => AutomationResources.Reports.NotificationGroups;

        /// <summary>
        /// This is the same key as the View permission's SystemName in GetAppPermissions; if one
        /// changes without the other, the view gate names a setting that no permission here
        /// declares.
        /// </summary>
        public UniqueKey ViewRoleSetting => AutomationResources.RoleSettings.ViewNotificationGroup;

        public UniqueKey AppKey => AutomationResources.AppKeys.NotificationGroups;

        public UniqueKey DefaultWidget => AutomationResources.Widgets.NotificationGroupsDefaultWidget;

        /// <summary>
        /// The double-brace token is a placeholder, so the header shows each record's
        /// notificationgroupname value rather than literal text.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{notificationgroupname}}</h5></div>";
        /// <summary>
        /// It has the same name:=:recordid shape as the task reminder provider's parameter, with
        /// notificationgroupid in place of reminderid.
        /// </summary>
        public string DefaultWidgetParameters => "notificationgroupid:=:recordid";

        /// <summary>
        /// Unlike the other top-level apps, the parent key here is this app's own key, the same
        /// value as UniqueId.
        /// </summary>
        public UniqueKey ParentAppKey => AutomationResources.Apps.NotificationGroups;
        #endregion

        #region Apps Properties
        /// <summary>
        /// Must stay equal to UniqueId; both read AutomationResources.Apps.NotificationGroups.
        /// </summary>
        UniqueKey IAppConfiguration.UniqueKey => AutomationResources.Apps.NotificationGroups;

        #region AppConfigurations
        /// <summary>
        /// It builds three entries in a fixed order: Permissions, CreateNotificationGroup,
        /// EditNotificationGroup. A new list is returned on every call, so a caller that changes it
        /// does not affect later calls.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            // The permissions screen is gated by the notification rule provider's administrate
            // setting and uses that provider's permission key, not a group-specific one.
            var appConfig = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = AutomationResources.RoleSettings.AdministrateNotificationRuleProvider,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.NotificationRuleProviderPermission,
                SettingUrlType = SettingUrlType.Component,
                AppConfigType = AppConfigType.Listing,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            // appConfig is pointed at a new object before each later Add, so the entry already in
            // the list is not changed by the following initializers.
            appConfigurations.Add(appConfig);

            // Create and Edit share the CreateNotificationGroup form, so a change to that form
            // affects both popups.
            appConfig = new AppConfiguration
            {
                SettingName = "CreateNotificationGroup",
                RoleSetting = AutomationResources.RoleSettings.CreateNotificationGroup,
                SettingUrl = "",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.CreateNotificationGroup,
                IsDefault = true,
                AppConfigType = AppConfigType.Listing,
                Icon = "fa fa-plus",
                FormUniqueKey = AutomationResources.Forms.CreateNotificationGroup,
                SettingUrlType = SettingUrlType.PopupForm,
                Ungrouped = true
            };
            // Unlike the Permissions entry, Create and Edit set Ungrouped to true and IsDefault to
            // true and leave SettingUrl empty, because they open FormUniqueKey as a popup instead
            // of loading a component URL.
            appConfigurations.Add(appConfig);

            // Edit uses AppConfigType.Edit, so it applies to a single record; gated by
            // UpdateNotificationGroup.
            appConfig = new AppConfiguration
            {
                SettingName = "EditNotificationGroup",
                RoleSetting = AutomationResources.RoleSettings.UpdateNotificationGroup,
                SettingUrl = "",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.UpdateNotificationGroup,
                IsDefault = true,
                AppConfigType = AppConfigType.Edit,
                Icon = "fa fa-pencil",
                FormUniqueKey = AutomationResources.Forms.CreateNotificationGroup,
                SettingUrlType = SettingUrlType.PopupForm,
                Ungrouped = true
            };
            appConfigurations.Add(appConfig);

            // The list always holds exactly three configurations at this point.
            return appConfigurations;
        } 
        #endregion

        #region AppPermissions
        /// <summary>
        /// Create allows only Deny or AllowAccess; View, Update and Delete use the owned, others
        /// and owned-team record scopes.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            // SystemName here is the same key as the RoleSetting of the CreateNotificationGroup
            // configuration, which ties this permission to the create popup.
            var appPermission = new AppPermission
            {
                Description = "Create NotificationGroup App",
                SettingName = "Create",
                SystemName = AutomationResources.RoleSettings.CreateNotificationGroup,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Deny, PermissionLevel.AllowAccess
                },
                SettingType = SettingType.Listing
            };

            appPermissions.Add(appPermission);

            // ApplicableValues runs from Deny through three record scopes, while SettingType.View
            // marks this entry as the read permission that ViewRoleSetting refers to.
            appPermission = new AppPermission
            {
                Description = "View NotificationGroup App",
                SettingName = "View",
                SystemName = AutomationResources.RoleSettings.ViewNotificationGroup,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny, PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.View
            };
            appPermissions.Add(appPermission);

            // This SystemName is the RoleSetting that gates the EditNotificationGroup
            // configuration. SettingType.Edit pairs with that entry's AppConfigType.Edit.
            appPermission = new AppPermission
            {
                Description = "update NotificationGroup App",
                SettingName = "Update",
                SystemName = AutomationResources.RoleSettings.UpdateNotificationGroup,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny,PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.Edit
            };
            appPermissions.Add(appPermission);

            // Delete maps to SettingType.DeActivate, although no deactivate action is added in
            // GetAppConfigurations.
            appPermission = new AppPermission
            {
                Description = "delete NotificationGroups App",
                SettingName = "Delete",
                SystemName = AutomationResources.RoleSettings.DeleteNotificationGroup,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny,PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.DeActivate
            };
            appPermissions.Add(appPermission);

            // It returns four permissions in the order Create, View, Update, Delete, built fresh
            // on each call.
            return appPermissions;
        }
        #endregion

        /// <summary>
        /// GetDependencies, GetLinkedApps and GetSearchResults all return null, not empty lists,
        /// unlike GetPortletWidgets. A caller that enumerates their results must check for null
        /// first.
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
        /// The request is not read, so every search returns null whatever it asks for.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        #region PorletWidgets
        /// <summary>
        /// Returns an empty list, not null, so callers get no detail widgets but a non-null
        /// collection.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return new List<PortletWidget>();
        } 
        #endregion

        /// <summary>
        /// Installs no records; it only returns a fixed success message.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            // Neither request nor InstalledAppId is used, so every install, including a repeated
            // one, gets the same success response.
            return ActionResponse.CreateSuccessResponse("Notification Group  successfully installed");
        }
        #endregion
 
    }
}
