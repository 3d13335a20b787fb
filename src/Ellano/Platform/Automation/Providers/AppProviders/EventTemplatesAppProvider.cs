/*
 * Describes the event templates app to the app framework through fixed property values and lists
 * that are built fresh on each call. The properties set its display name, group, image, icon and
 * colour, and tie the app to keys for its report, view role setting, widget and parent app.
 * GetAppConfigurations returns six entries: a permissions card, create and edit entries that open
 * a form, two export actions and one import action run as script calls. GetAppPermissions returns
 * four role settings, each with the permission levels it may be granted at. No state is shared
 * between members, and installing the app seeds no data.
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
    /// Implements both IAppProvider and IAppConfiguration. The explicit IAppConfiguration.UniqueKey
    /// returns the same Apps.EventTemplates key as UniqueId, so both views of the object name the
    /// same app.
    /// </summary>
    public class EventTemplatesAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Event Templates";
        public string GroupName => "Customization";

        /// <summary>
        /// The notification rule provider app uses this same image path. IconName is a separate CSS
        /// class string.
        /// </summary>
        public string AppImage => "Tenants/default/icons/notificationrule.png";
        public string IconName => "fa fa-users";

        public UniqueKey UniqueId => Apps.EventTemplates;

        public string Description => "Event Templates";
        public string BackgroudColor => "cyan";
       public bool InstallByDefault => true;
        public UniqueKey ParentReport => Reports.EventTemplates;
        public UniqueKey ViewRoleSetting => RoleSettings.ViewEventTemplate;
        public UniqueKey AppKey => AppKeys.EventTemplate;
        public UniqueKey DefaultWidget => Widgets.EventTemplatesDefaultWidget;
        /// <summary>
        /// Header markup with a {{doctypename}} placeholder inside the element with id Column1.
        /// Nothing in this class fills the placeholder in.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{doctypename}}</h5></div>"; 
        /// <summary>
        /// Pairs the name doctypeid with recordid through the ":=:" separator. This class does not
        /// parse the string.
        /// </summary>
        public string DefaultWidgetParameters => "doctypeid:=:recordid";
        /// <summary>
        /// The parent key is Apps.NotificationRule, the same value the notification rule provider
        /// app returns. Both apps therefore report one shared parent key.
        /// </summary>
        public UniqueKey ParentAppKey => Apps.NotificationRule;
        UniqueKey IAppConfiguration.UniqueKey => Apps.EventTemplates;

        /// <summary>
        /// Creates a new list on every call, so a caller can change the result without affecting
        /// later calls. Entries come back in the order they are added.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> configurations = new List<AppConfiguration>();

            // This is the only entry with SettingUrlType.AppSecurity, and it is gated by the
            // AdministrateEventTemplate role setting. IsDefault is not set, so it keeps the
            // default value of the AppConfiguration type.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateEventTemplate,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.EventTemplatePermission,
                SettingUrlType = SettingUrlType.AppSecurity,
                AppConfigType = AppConfigType.Cards,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false

            });
            // The create entry and the edit entry below both open Forms.CreateEventTemplate. They
            // differ in role setting, UniqueKey, icon and AppConfigType (Cards versus
            // RecordDetail), so one form serves both actions.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "CreateEventTemplate",
                RoleSetting = RoleSettings.CreateEventTemplate,
                SettingUrl = "",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.CreateEventTemplate,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateEventTemplate,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true

            });
            configurations.Add(new AppConfiguration()
            {
                SettingName = "EditEventTemplate",
                RoleSetting = RoleSettings.UpdateEventTemplate,
                SettingUrl = "",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.UpdateEventTemplate,
                IsDefault = true,
                AppConfigType = AppConfigType.RecordDetail,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateEventTemplate,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            });

            // Both export entries load the same script and require UpdateEventTemplate. This one
            // is a Cards entry that calls exporteventtemplates(), while the next is a RecordDetail
            // entry that calls exportsingletemplates().
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Export Templates",
                RoleSetting = RoleSettings.UpdateEventTemplate,
                SettingUrl = "platform/automation/components/rulebuilder/importtemplate.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ExportEventTemplates,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.ImportEventTemplate.Instance().exporteventtemplates()",
                Ungrouped = false
            });
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Export Template",
                RoleSetting = RoleSettings.UpdateEventTemplate,
                SettingUrl = "platform/automation/components/rulebuilder/importtemplate.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ExportSingleDocTemplate,
                IsDefault = true,
                AppConfigType = AppConfigType.RecordDetail,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.ImportEventTemplate.Instance().exportsingletemplates()",
                Ungrouped = false
            });
            // The import loads the same script file as the exports and is also gated by
            // UpdateEventTemplate, so import has no role setting of its own here.
            configurations.Add(new AppConfiguration()
            {
                SettingName = "Import",
                RoleSetting = RoleSettings.UpdateEventTemplate,
                SettingUrl = "platform/automation/components/rulebuilder/importtemplate.js",
                Permission = PermissionLevel.Company,
                UniqueKey = AppConfigurations.ImportTemplates,
                IsDefault = true,
                AppConfigType = AppConfigType.Cards,
                SettingUrlType = SettingUrlType.Jscode,
                JsFunction = "Ellano.Platform.Automation.Components.ImportEventTemplate.Instance().showImport()",
                Ungrouped = false
            });

            return configurations;
        }

        /// <summary>
        /// Builds four entries, each with its own ApplicableValues list. Create accepts only Self
        /// and Company. View, Update and Delete accept Self, Group, Department and Branch, but not
        /// Company.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> permissions = new List<AppPermission>();

            permissions.Add(new AppPermission()
            {
                Description = "Create EventTemplate App",
                SettingName = "Create",
                SystemName = RoleSettings.CreateEventTemplate,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Company },
                SettingType = SettingType.View
            });
            permissions.Add(new AppPermission()
            {
                Description = "View EventTemplate App",
                SettingName = "View",
                SystemName = RoleSettings.ViewEventTemplate,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Manage
            });
            permissions.Add(new AppPermission()
            {
                Description = "update EventTemplate App",
                SettingName = "Update",
                SystemName = RoleSettings.UpdateEventTemplate,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Update
            });
            permissions.Add(new AppPermission()
            {
                Description = "delete EventTemplate App",
                SettingName = "Delete",
                SystemName = RoleSettings.DeleteEventTemplate,

                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Self, PermissionLevel.Group, PermissionLevel.Department, PermissionLevel.Branch },
                SettingType = SettingType.Delete
            });

            return permissions;
        }

        /// <summary>
        /// Returns null rather than an empty list, so a caller must check before iterating.
        /// GetLinkedApps and GetSearchResults below do the same, and the search ignores its
        /// request.
        /// </summary>
        public List<string> GetDependencies() => null;

        public List<LinkedApp> GetLinkedApps() => null;

        public List<string> GetSearchResults(SelectRequest request) => null;

        /// <summary>
        /// Unlike the three members above, this returns an empty list and never null.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return new List<PortletWidget>();

        }

        /// <summary>
        /// Ignores both request and InstalledAppId. It writes nothing and always returns a success
        /// response with a null second argument, so it cannot fail.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("EventTemplates successfully installed", null);
        }
    }
}
