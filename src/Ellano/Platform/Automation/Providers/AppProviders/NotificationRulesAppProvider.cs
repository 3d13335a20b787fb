/*
 * Describes the Notification Rules app as data. Fixed installation properties give its name,
 * group, image, report key, view role setting, app key and default widget. Methods build and
 * return fresh lists of configuration actions, permissions and portlet widgets. Role-setting keys
 * tie the lists together: CreateNotificationRule, UpdateNotificationRule and
 * DeleteNotificationRule each appear once as a permission in GetAppPermissions and once as the
 * RoleSetting of a matching action in GetAppConfigurations. ViewNotificationRule is both a
 * permission and the ViewRoleSetting. Lookups for dependencies, linked apps and search return
 * null, and SeedData creates nothing.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using AutomationResources = Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.AppProviders
{
    /// <summary>
    /// Inherits from BaseAppProvider and implements both IAppProvider and IAppConfiguration; it
    /// declares no fields, so every member here returns a constant or a newly built object.
    /// </summary>
    public class NotificationRulesAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Installation Property
        public string FriendlyName => "Notification Rules";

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
            get => AutomationResources.Apps.NotificationRule;
        }

        public string Description
        {
            get => "A notification service provided by the software to notify/alert the stake holders in a business environment.";
        }

        public string BackgroudColor => "cyan";
        public bool InstallByDefault => true;

        /// <summary>
        /// ParentReport, ViewRoleSetting, AppKey, DefaultWidget and UniqueId all read keys from the
        /// AutomationResources alias, so renaming those resource entries breaks these properties at
        /// compile time.
        /// </summary>
        public UniqueKey ParentReport => AutomationResources.Reports.NotificationRules;

        public UniqueKey ViewRoleSetting => AutomationResources.RoleSettings.ViewNotificationRule;

        public UniqueKey AppKey => AutomationResources.AppKeys.NotificationRule;

        public UniqueKey DefaultWidget => AutomationResources.Widgets.NotificationRulesDefaultWidget;

        /// <summary>
        /// Returned as literal markup; nothing in this class fills the {{rulename}} placeholder.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{rulename}}</h5></div>";
        /// <summary>
        /// Parameter string pairing ruleid with recordid; it is returned verbatim and nothing here
        /// parses it.
        /// </summary>
        public string DefaultWidgetParameters => "ruleid:=:recordid";
        public UniqueKey ParentAppKey => null;
        #endregion

        #region Apps Properties
        /// <summary>
        /// Explicit interface implementation, reachable only through an IAppConfiguration
        /// reference; it returns the same key as UniqueId, so the two must be changed together.
        /// </summary>
        UniqueKey IAppConfiguration.UniqueKey => AutomationResources.Apps.NotificationRule;

        #region AppConfigurations
        /// <summary>
        /// Builds seven actions into a new list on each call, kept in the order added, so each
        /// caller gets its own list to modify.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            // Loads the shared permissions component script from SettingUrl and sets no Icon or
            // IsDefault, unlike the create and edit actions.
            var appConfig = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = AutomationResources.RoleSettings.AdministrateNotificationRule,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.NotificationRulePermission,
                SettingUrlType = SettingUrlType.Component,
                AppConfigType = AppConfigType.Listing,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);

            
            // Create and edit both open the same CreateNotificationRule form as a popup; they
            // differ in role setting, unique key, AppConfigType (Listing versus Edit) and icon, so
            // a change to that form affects both actions.
            appConfig = new AppConfiguration
            {
                SettingName = "CreateNotificationRule",
                RoleSetting = AutomationResources.RoleSettings.CreateNotificationRule,
                SettingUrl = "",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.CreateNotificationRule,
                IsDefault = true,
                AppConfigType = AppConfigType.Listing,
                Icon = "fa fa-plus",
                FormUniqueKey = AutomationResources.Forms.CreateNotificationRule,
                SettingUrlType = SettingUrlType.PopupForm,
                Ungrouped = true
            };
            appConfigurations.Add(appConfig);

            appConfig = new AppConfiguration
            {
                SettingName = "EditNotificationRule",
                RoleSetting = AutomationResources.RoleSettings.UpdateNotificationRule,
                SettingUrl = "",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.UpdateNotificationRule,
                IsDefault = true,
                AppConfigType = AppConfigType.Edit,
                Icon = "fa fa-pencil",
                FormUniqueKey = AutomationResources.Forms.CreateNotificationRule,
                SettingUrlType = SettingUrlType.PopupForm,
                Ungrouped = true
            };
            appConfigurations.Add(appConfig);

            // Export Rule, Export and Import all load importrule.js under the
            // UpdateNotificationRuleProvider role setting and differ in setting name, unique key
            // and the JsFunction they call; Export Rule is typed Edit, while Export and Import are
            // typed Listing.
            appConfig = new AppConfiguration
            {
                SettingName = "Export Rule",
                RoleSetting = AutomationResources.RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/importrule.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.ExportSingleRule,
                IsDefault = true,
                AppConfigType = AppConfigType.Edit,
                SettingUrlType = SettingUrlType.Javascript,
                JsFunction = "Ellano.Platform.Automation.Components.ImportRule.Instance().exportSingleRule()",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);

            // Gated by DeleteNotificationRule, the role setting that GetAppPermissions offers
            // under the name Delete with SettingType DeActivate.
            appConfig = new AppConfiguration
            {
                SettingName = "De-Activate",
                RoleSetting = AutomationResources.RoleSettings.DeleteNotificationRule,
                SettingUrl = "",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.DeActiveteNotificationRule,
                IsDefault = true,
                AppConfigType = AppConfigType.DeActivate,
                Icon = "",
                SettingUrlType = SettingUrlType.Javascript,
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);


            // This listing-level export calls exportsRules() on the importrule.js component,
            // whereas Export Rule above calls exportSingleRule().
            appConfig = new AppConfiguration
            {
                SettingName = "Export",
                RoleSetting = AutomationResources.RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/importrule.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.ExportRule,
                IsDefault = true,
                AppConfigType = AppConfigType.Listing,
                SettingUrlType = SettingUrlType.Javascript,
                JsFunction = "Ellano.Platform.Automation.Components.ImportRule.Instance().exportsRules();",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);

            appConfig = new AppConfiguration
            {
                SettingName = "Import",
                RoleSetting = AutomationResources.RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/importrule.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = AutomationResources.AppConfigurations.ImportRule,
                IsDefault = true,
                AppConfigType = AppConfigType.Listing,
                SettingUrlType = SettingUrlType.Javascript,
                JsFunction = "Ellano.Platform.Automation.Components.ImportRule.Instance().showImport();",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);

            return appConfigurations;
        } 
        #endregion

        #region AppPermissions
        /// <summary>
        /// Builds four permissions into a new list on each call; each pairs a role-setting key with
        /// the PermissionLevel values listed as applicable to it.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            // Create offers only Deny or AllowAccess, whereas View, Update and Delete below offer
            // Deny plus the three record-scope levels ViewOwnedRecords, ViewOthersRecords and
            // ViewOwnedTeamRecords.
            var appPermission = new AppPermission
            {
                Description = "Create NotificationRule App",
                SettingName = "Create",
                SystemName = AutomationResources.RoleSettings.CreateNotificationRule,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Deny, PermissionLevel.AllowAccess
                },
                SettingType = SettingType.Listing
            };

            appPermissions.Add(appPermission);

            // ViewNotificationRule here is the same key returned by ViewRoleSetting.
            appPermission = new AppPermission
            {
                Description = "View NotificationRule App",
                SettingName = "View",
                SystemName = AutomationResources.RoleSettings.ViewNotificationRule,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny, PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.View
            };
            appPermissions.Add(appPermission);

            appPermission = new AppPermission
            {
                Description = "update NotificationRule App",
                SettingName = "Update",
                SystemName = AutomationResources.RoleSettings.UpdateNotificationRule,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny,PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.Edit
            };
            appPermissions.Add(appPermission);

            appPermission = new AppPermission
            {
                Description = "delete NotificationRule App",
                SettingName = "Delete",
                SystemName = AutomationResources.RoleSettings.DeleteNotificationRule,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny,PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.DeActivate
            };
            appPermissions.Add(appPermission);

            return appPermissions;
        }
        #endregion

        /// <summary>
        /// Returns null rather than an empty list; GetLinkedApps and GetSearchResults below do the
        /// same, and GetSearchResults ignores its request.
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

        #region PorletWidgets
        /// <summary>
        /// Places two widgets in the same Details portlet at PortletIndex 1, ordered by
        /// WidgetIndex, with RuleActionsWidget first and ActiveRulesWidget second.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            List<PortletWidget> portletWidgets = new List<PortletWidget>();

            var portletWidget = new PortletWidget
            {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = AutomationResources.Widgets.RuleActionsWidget
            };
            portletWidgets.Add(portletWidget);

            // Same portlet name and index as the previous entry; only WidgetIndex and
            // WidgetUniqueId differ.
            portletWidget = new PortletWidget
            {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 2,
                WidgetUniqueId = AutomationResources.Widgets.ActiveRulesWidget
            };
            portletWidgets.Add(portletWidget);
            return portletWidgets;
        } 
        #endregion

        /// <summary>
        /// Ignores both request and InstalledAppId and creates no records; it always returns a
        /// success response with a fixed message.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("NotificationRulesPage successfully installed");
        }
        #endregion
 
    }
}
