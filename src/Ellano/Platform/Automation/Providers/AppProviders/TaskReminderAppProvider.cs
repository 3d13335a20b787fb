/*
 * Describes the Task Reminders app as a child of the Reminders app: ParentAppKey points at the
 * Reminders app key, and it shares that provider's image, background color and widget template. It
 * exposes no configuration actions and a single View permission. Dependencies, linked apps, search
 * and portlet widgets all return null.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using RemindersResources = Ellano.Platform.Reminders.Resources;

namespace Ellano.Platform.Automation.Providers.AppProviders
{
    /// <summary>
    /// Declares no fields; every member here returns a constant or a newly built object.
    /// </summary>
    public class TaskReminderAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Installation Property
        public string FriendlyName => "Task Reminders";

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
            get => RemindersResources.Apps.TaskReminders;
        }

        public string Description => "Task Reminders";
        public string BackgroudColor => "bg-info dker";
        public bool InstallByDefault => true;

        public UniqueKey ParentReport => RemindersResources.Reports.TaskReminders;

        public UniqueKey ViewRoleSetting => RemindersResources.RoleSettings.ViewTaskReminder;

        public UniqueKey AppKey => RemindersResources.AppKeys.TaskReminder;

        public UniqueKey DefaultWidget => null;
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{Subject}}</h5></div>";
        public string DefaultWidgetParameters => "reminderid:=:recordid";

        /// <summary>
        /// Links this app to RemindersResources.Apps.Reminders, the key RemindersAppProvider
        /// returns as its UniqueId.
        /// </summary>
        public UniqueKey ParentAppKey => RemindersResources.Apps.Reminders;
        #endregion

        #region Apps Properties
        /// <summary>
        /// Matches UniqueId, so both must be changed together.
        /// </summary>
        UniqueKey IAppConfiguration.UniqueKey => RemindersResources.Apps.TaskReminders;

        #region AppConfigurations
        /// <summary>
        /// Returns an empty list rather than null, so there are no actions at all, not even the
        /// permissions action the other two providers add.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        } 
        #endregion

        #region AppPermissions
        /// <summary>
        /// One View permission on ViewTaskReminder, the same key as ViewRoleSetting, with Deny plus
        /// the three record-scope levels.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            var appPermission = new AppPermission
            {
                Description = "View Task Reminders App",
                SettingName = "View",
                SystemName = RemindersResources.RoleSettings.ViewTaskReminder,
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
        /// Returns null, whereas GetAppConfigurations above returns an empty list.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return null;
        } 
        #endregion

        /// <summary>
        /// Ignores its arguments, creates nothing and always reports success.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Task Reminders successfully installed");
        }
        #endregion
    }
}
