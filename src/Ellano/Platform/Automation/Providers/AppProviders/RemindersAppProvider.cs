/*
 * Describes the Reminders app as data, using installation properties keyed from the
 * RemindersResources alias, one permissions action, one View permission and a fixed success result
 * from SeedData. It has no default widget key and no parent app. Its lookups for dependencies,
 * linked apps, search and portlet widgets all return null.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using RemindersResources = Ellano.Platform.Reminders.Resources;

namespace Ellano.Platform.Automation.Providers.AppProviders
{
    /// <summary>
    /// Declares no fields; every member here returns a constant or a newly built object.
    /// </summary>
    public class RemindersAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Installation Property
        public string FriendlyName => "Reminders";

        public string GroupName => "Customization";

        public string AppImage
        {
            get => "Tenants/default/icons/Reminderrule.png";
        }

        public string IconName
        {
            get => "fa fa-users";
        }

        public UniqueKey UniqueId
        {
            // Returns the same key as the explicit IAppConfiguration.UniqueKey below, and
            // TaskReminderAppProvider uses this key as its ParentAppKey.
            get => RemindersResources.Apps.Reminders;
        }

        public string Description => "To Send Instant Reminders";
        public string BackgroudColor => "bg-info dker";
        public bool InstallByDefault => true;

        public UniqueKey ParentReport => RemindersResources.Reports.Reminders;

        public UniqueKey ViewRoleSetting => RemindersResources.RoleSettings.ViewReminder;

        public UniqueKey AppKey => RemindersResources.AppKeys.Reminder;

        /// <summary>
        /// DefaultWidget is null while template text and parameters are still returned; both
        /// strings are returned verbatim and match those of the Task Reminders provider.
        /// </summary>
        public UniqueKey DefaultWidget => null;
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{Subject}}</h5></div>";
        public string DefaultWidgetParameters => "reminderid:=:recordid";

        public UniqueKey ParentAppKey => null;
        #endregion

        #region Apps Properties
        UniqueKey IAppConfiguration.UniqueKey => RemindersResources.Apps.Reminders;

        #region AppConfigurations
        /// <summary>
        /// Returns a new one-item list on each call, holding only the permissions action, which is
        /// gated by AdministrateReminder.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();
            

            var appConfig = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = RemindersResources.RoleSettings.AdministrateReminder,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.AllowAccess,
                UniqueKey = RemindersResources.AppConfigurations.ReminderPermission,
                SettingUrlType = SettingUrlType.Component,
                AppConfigType = AppConfigType.Listing,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            appConfigurations.Add(appConfig);

            return appConfigurations;
        } 
        #endregion

        #region AppPermissions
        /// <summary>
        /// Returns a new list with a single View permission on ViewReminder, the same key as
        /// ViewRoleSetting, offering Deny or one of three record-scope levels.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            var appPermission = new AppPermission
            {
                Description = "View Reminders App",
                SettingName = "View",
                SystemName = RemindersResources.RoleSettings.ViewReminder,
                ApplicableValues = new List<PermissionLevel> {
                 PermissionLevel.Deny, PermissionLevel.ViewOwnedRecords, PermissionLevel.ViewOthersRecords , PermissionLevel.ViewOwnedTeamRecords
                },
                SettingType = SettingType.View
            };
            appPermissions.Add(appPermission);

            return appPermissions;
        }
        #endregion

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
        /// Returns null rather than an empty list, unlike GetAppConfigurations, which always builds
        /// a list.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return null;
        } 
        #endregion

        /// <summary>
        /// Ignores its arguments and creates nothing; the success message is fixed.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Reminders successfully installed");
        }
        #endregion
    }
}
