/*
 * Describes the notification rule provider app to the app framework through fixed property values
 * and lists that are built fresh on each call. The properties give its name, group, description,
 * image, icon and colour, plus the keys for its report, view role setting, widget and its parent
 * app, Apps.NotificationRule. GetAppConfigurations returns six entries: a permissions card, create
 * and edit entries sharing one form, and three script actions for exporting one provider,
 * exporting from the card view and importing. GetAppPermissions lists four role settings with the
 * levels each may be granted at. Members share no state, and installation returns success without
 * seeding data.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Automation.Providers.AppProviders
{
    using Apps = Ellano.Platform.Automation.Resources.Apps;
    using AppKeys = Ellano.Platform.Automation.Resources.AppKeys;
    using Forms = Ellano.Platform.Automation.Resources.Forms;
    /// <summary>
    /// Like the event templates provider, the explicit IAppConfiguration.UniqueKey repeats the
    /// UniqueId key, Apps.NotificationRuleProvider. This keeps both interface views pointing at one
    /// app.
    /// </summary>
    public class NotificationRuleProvidersAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Notification RuleProviders";
        public string GroupName => "Customization";

        public string AppImage => "Tenants/default/icons/notificationrule.png";
        public string IconName => "fa fa-users";

        public UniqueKey UniqueId => Apps.NotificationRuleProvider;

        /// <summary>
        /// Unlike the event templates app, the description is a full sentence rather than a repeat
        /// of FriendlyName.
        /// </summary>
        public string Description => "A notification service provided by the software to notify/alert the stake holders in a business environment.";
        public string BackgroudColor => "red";
       public bool InstallByDefault => true;
        public UniqueKey ParentReport => Reports.NotificationRuleProviders;
        public UniqueKey ViewRoleSetting => RoleSettings.ViewNotificationRuleProvider;
        public UniqueKey AppKey => AppKeys.NotificationRuleProvider;
        public UniqueKey DefaultWidget => Widgets.NotificationRuleProvidersDefaultWidget;
        /// <summary>
        /// Header markup with a {{ruleprovidername}} placeholder in the element with id Column1.
        /// This class never substitutes a value for it.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{ruleprovidername}}</h5></div>";
        /// <summary>
        /// Links the name ruleproviderid to recordid with the ":=:" separator. The string is
        /// returned as is and never parsed here.
        /// </summary>
        public string DefaultWidgetParameters => "ruleproviderid:=:recordid";
        /// <summary>
        /// Returns the same Apps.NotificationRule parent key as the event templates app. That
        /// parent key is what relates the two apps.
        /// </summary>
        public UniqueKey ParentAppKey => Apps.NotificationRule;
        UniqueKey IAppConfiguration.UniqueKey => Apps.NotificationRuleProvider;

        /// <summary>
        /// Creates a new list on every call, so changes a caller makes to it do not carry over.
        /// Entries are returned in insertion order.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> configurations = new List<AppConfiguration>();

            // This is the only entry with SettingUrlType.AppSecurity, and it requires
            // AdministrateNotificationRuleProvider. IsDefault is left unset here, so it keeps the
            // AppConfiguration default.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateNotificationRuleProvider,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.NotificationRuleProviderPermission,
                SettingUrlType = SettingUrlType.AppSecurity,
                AppConfigType = AppConfigType.Cards,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false

            });
            // The create entry and the edit entry below both open
            // Forms.CreateNotificationRuleProvider. Role setting, UniqueKey, icon and
            // AppConfigType (Cards versus RecordDetail) are what set them apart.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "CreateNotificationRuleProvider",
                RoleSetting = RoleSettings.CreateNotificationRuleProvider,
                SettingUrl = "",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.CreateNotificationRuleProvider,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateNotificationRuleProvider,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true

            });
            configurations.Add(new AppConfiguration()
            {
                SettingName = "EditNotificationRuleProvider",
                RoleSetting = RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.UpdateNotificationRuleProvider,
                IsDefault = true,
                AppConfigType = AppConfigType.RecordDetail,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateNotificationRuleProvider,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            });

            // Both export entries load rulebuilder.ruleprovider.js and require
            // UpdateNotificationRuleProvider. This RecordDetail entry calls
            // exportsSingleRuleProvider(), and the Cards entry below calls exportsRuleProviders().
            // These JsFunction strings end with a semicolon, unlike those in the event templates
            // provider.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Export RuleProvider",
                RoleSetting = RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/rulebuilder.ruleprovider.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ExportSingleRuleProvider,
                IsDefault = true,
                AppConfigType = AppConfigType.RecordDetail,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.RuleProvider.Instance().exportsSingleRuleProvider();",
                Ungrouped = false
            });
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Export",
                RoleSetting = RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/rulebuilder.ruleprovider.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ExportRuleProvider,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.RuleProvider.Instance().exportsRuleProviders();",
                Ungrouped = false
            });
            // Unlike the exports, the import loads its own script, importruleprovider.js, and
            // calls showImport() on the ImportRuleProvider component. It is still gated by
            // UpdateNotificationRuleProvider.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Import",
                RoleSetting = RoleSettings.UpdateNotificationRuleProvider,
                SettingUrl = "platform/automation/components/rulebuilder/importruleprovider.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ImportRuleProvider,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.ImportRuleProvider.Instance().showImport();",
                Ungrouped = false
            });

            return configurations;
        }

        /// <summary>
        /// Builds four entries, each with a fresh ApplicableValues list. Create can be granted at
        /// Self or Company only. View, Update and Delete can be granted at Self, Group, Department
        /// or Branch, but not Company.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> permissions = new List<AppPermission>();

            permissions.Add(new AppPermission()
            {
                Description = "Create NotificationRuleProvider App",
                SettingName = "Create",
                SystemName = RoleSettings.CreateNotificationRuleProvider,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Company },
                SettingType = SettingType.View
            });
            permissions.Add(new AppPermission()
            {
                Description = "View NotificationRuleProvider App",
                SettingName = "View",
                SystemName = RoleSettings.ViewNotificationRuleProvider,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Manage
            });
            permissions.Add(new AppPermission()
            {
                Description = "update NotificationRuleProvider App",
                SettingName = "Update",
                SystemName = RoleSettings.UpdateNotificationRuleProvider,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Update
            });
            permissions.Add(new AppPermission()
            {
                Description = "delete NotificationRuleProvider App",
                SettingName = "Delete",
                SystemName = RoleSettings.DeleteNotificationRuleProvider,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Delete
            });

            return permissions;
        }

        /// <summary>
        /// Returns null instead of an empty list, as do GetLinkedApps and GetSearchResults below,
        /// so callers must guard against null. The search method ignores its request entirely.
        /// </summary>
        public List<string> GetDependencies() => null;

        public List<LinkedApp> GetLinkedApps() => null;

        public List<string> GetSearchResults(SelectRequest request) => null;

        /// <summary>
        /// Returns an empty list rather than null, so this result can be iterated without a check.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return new List<PortletWidget>();

        }

        /// <summary>
        /// Neither request nor InstalledAppId is read. The method always returns success with a
        /// fixed message and a null second argument, and performs no seeding.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Notification RuleProviders Page successfully installed", null);
        }
    }
}
