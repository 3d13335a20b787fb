/*
 * Static endpoint keys for this module. Each is a UniqueKey made from the four shared
 * KeyParameters values, UniqueType.EndPoint and a name string. They fall into eight groups: rule
 * actions, rules, event templates, notification rules, notification rule providers, notification
 * groups, notifications and task notifications. Each group holds Create, View, Update, Delete and
 * Administrate keys, and the notification-rule group adds a standalone ChangeStatus key, for
 * forty-one keys in all. The static initializers build every key once, when the class is first
 * used.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.Automation.Resources
{
    public static class RoleSettings
    {
        /// <summary>
        /// Rule-action group, in Create, View, Update, Delete, Administrate order. The five keys
        /// differ only in the verb prefix of the name string, and each string equals its field
        /// name.
        /// </summary>
        public static UniqueKey CreateRuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateRuleAction");
        public static UniqueKey ViewRuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewRuleAction");
        public static UniqueKey UpdateRuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateRuleAction");
        public static UniqueKey DeleteRuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteRuleAction");
        public static UniqueKey AdministrateRuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateRuleAction");
        /// <summary>
        /// Rule group, following the same verb order and the same rule that each name string equals
        /// its field name.
        /// </summary>
        public static UniqueKey CreateRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateRule");
        public static UniqueKey ViewRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewRule");
        public static UniqueKey UpdateRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateRule");
        public static UniqueKey DeleteRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteRule");
        public static UniqueKey AdministrateRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateRule");
        /// <summary>
        /// Event-template group. CreateEventTemplate also exists in Forms with UniqueType.Form, and
        /// only the type argument separates those two keys.
        /// </summary>
        public static UniqueKey CreateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateEventTemplate");
        public static UniqueKey ViewEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewEventTemplate");
        public static UniqueKey UpdateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateEventTemplate");
        public static UniqueKey DeleteEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteEventTemplate");
        public static UniqueKey AdministrateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateEventTemplate");

        /// <summary>
        /// Notification-rule group, declared with Administrate first, then Create, Update, Delete
        /// and View. Each name string still equals its field name.
        /// </summary>
        public static UniqueKey AdministrateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateNotificationRule");
        public static UniqueKey CreateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateNotificationRule");
        public static UniqueKey UpdateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateNotificationRule");
        public static UniqueKey DeleteNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteNotificationRule");
        public static UniqueKey ViewNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewNotificationRule");
        /// <summary>
        /// ChangeStatus carries no entity in its name, so only its placement among the
        /// notification-rule keys ties it to that group. Its string alone identifies it among the
        /// endpoint keys here.
        /// </summary>
        public static UniqueKey ChangeStatus = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ChangeStatus");

        /// <summary>
        /// Notification-rule-provider group, in the same order as the notification-rule group.
        /// CreateNotificationRuleProvider also exists as a form key in Forms.
        /// </summary>
        public static UniqueKey AdministrateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateNotificationRuleProvider");
        public static UniqueKey CreateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateNotificationRuleProvider");
        public static UniqueKey UpdateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateNotificationRuleProvider");
        public static UniqueKey DeleteNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteNotificationRuleProvider");
        public static UniqueKey ViewNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewNotificationRuleProvider");

        /// <summary>
        /// Notification-group keys have singular field names but plural name strings. For example,
        /// the field AdministrateNotificationGroup carries "AdministrateNotificationGroups". Code
        /// that matches keys by text must use the string, not the field name.
        /// </summary>
        public static UniqueKey AdministrateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateNotificationGroups");
        public static UniqueKey CreateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateNotificationGroups");
        public static UniqueKey UpdateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateNotificationGroups");
        public static UniqueKey DeleteNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteNotificationGroups");
        /// <summary>
        /// The view key's string is "ViewNotificationRuleGroups", which also adds "Rule" beyond the
        /// pattern of its four neighbours, so it cannot be derived from the field name.
        /// </summary>
        public static UniqueKey ViewNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewNotificationRuleGroups");

        /// <summary>
        /// Notification group: the strings match the field names again, in Administrate, Create,
        /// Update, Delete, View order.
        /// </summary>
        public static UniqueKey AdministrateNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateNotification");
        public static UniqueKey CreateNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateNotification");
        public static UniqueKey UpdateNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateNotification");
        public static UniqueKey DeleteNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteNotification");
        public static UniqueKey ViewNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewNotification");

        /// <summary>
        /// Task-notification group, in the same order. The names use the singular TaskNotification,
        /// as DataLists does, while the key in Reports is TaskNotifications.
        /// </summary>
        public static UniqueKey AdministrateTaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "AdministrateTaskNotification");
        public static UniqueKey CreateTaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "CreateTaskNotification");
        public static UniqueKey UpdateTaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "UpdateTaskNotification");
        public static UniqueKey DeleteTaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "DeleteTaskNotification");
        public static UniqueKey ViewTaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.EndPoint, "ViewTaskNotification");

    }
}
