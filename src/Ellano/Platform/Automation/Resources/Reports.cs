/*
 * Static keys for this module's reports. Each is a UniqueKey made from the four shared
 * KeyParameters values, UniqueType.Report and a report name, built once on first use of the class.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Resources
{
    public static class Reports
    {
        /// <summary>
        /// The name here is the plural TaskNotifications, while DataLists.TaskNotification and the
        /// task-notification endpoint keys in RoleSettings use the singular.
        /// </summary>
        public static UniqueKey TaskNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "TaskNotifications");
        public static UniqueKey Notifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "Notifications");
        public static UniqueKey NotificationRules = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "NotificationRules");
        public static UniqueKey NotificationRuleProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "NotificationRuleProviders");
        public static UniqueKey EventTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "EventTemplates");
        /// <summary>
        /// NotificationGroups matches the data-list name exactly; only the UniqueType argument
        /// differs between the two keys.
        /// </summary>
        public static UniqueKey NotificationGroups = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "NotificationGroups");
    }

}
