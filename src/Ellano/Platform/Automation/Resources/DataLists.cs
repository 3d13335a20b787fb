/*
 * Static catalogue of data-list keys for this module. Each key is a UniqueKey built from the same
 * four KeyParameters values and UniqueType.DataList, so the entries differ only in the final name
 * string. The static initializers build every key once, when the class is first touched, and
 * callers read these fields rather than constructing the keys themselves.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Resources
{
    public static class DataLists
    {
        /// <summary>
        /// Only the last argument varies between fields. In this class each name string matches its
        /// field name exactly, so adding a key means copying a line and changing both the field and
        /// the string together.
        /// </summary>
        public static UniqueKey RuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "RuleAction");
        public static UniqueKey Rule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Rule");
        /// <summary>
        /// Several names here, such as NotificationRules, NotificationRuleProviders and
        /// EventTemplates, also appear in Reports with UniqueType.Report instead of DataList. The
        /// type argument is the only thing separating those paired keys.
        /// </summary>
        public static UniqueKey NotificationRules = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRules");
        public static UniqueKey EventTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "EventTemplates");
        public static UniqueKey NotificationRulesDefaultDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRulesDefaultDetails");
        public static UniqueKey NotificationRuleProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRuleProviders");
        public static UniqueKey NotificationRuleProvidersDefaultDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRuleProvidersDefaultDetails");
        public static UniqueKey OrganizationEmailRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "OrganizationEmailRule");
        public static UniqueKey NotificationRulesReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRulesReport");
        public static UniqueKey NotificationRuleActionsReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRuleActionsReport");
        public static UniqueKey NotificationRuleProvidersReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationRuleProvidersReport");
        /// <summary>
        /// Notifications and NotificationGroups have report counterparts of the same name.
        /// TaskNotification below is singular here, while its report counterpart is
        /// TaskNotifications.
        /// </summary>
        public static UniqueKey Notifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Notifications");
        public static UniqueKey TaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "TaskNotification");
        public static UniqueKey NotificationGroups = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "NotificationGroups");
    }
}
