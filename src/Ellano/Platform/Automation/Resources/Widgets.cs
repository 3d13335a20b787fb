/*
 * Static widget keys for this module. Each is a UniqueKey made from the four shared KeyParameters
 * values, UniqueType.Widget and a widget name, built once when the class is first used. Because
 * the class is static, the keys are reachable only as Widgets fields.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.Automation.Resources
{
    public static class Widgets
    {
        /// <summary>
        /// Each name string matches its field name. Notification rules and rule providers each have
        /// a plain widget and a DefaultWidget variant, giving two distinct keys per entity; the
        /// default variant of the rule widget uses the plural "Rules".
        /// </summary>
        public static UniqueKey NotificationRuleWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "NotificationRuleWidget");
        public static UniqueKey NotificationRulesDefaultWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "NotificationRulesDefaultWidget");
        public static UniqueKey NotificationRuleProviderWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "NotificationRuleProviderWidget");
        public static UniqueKey NotificationRuleProvidersDefaultWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "NotificationRuleProvidersDefaultWidget");
        /// <summary>
        /// The remaining keys have no partner: EventTemplates and NotificationGroups appear only as
        /// DefaultWidget keys, and RuleActions and ActiveRules appear only as plain widgets.
        /// </summary>
        public static UniqueKey EventTemplatesDefaultWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "EventTemplatesDefaultWidget");
        public static UniqueKey RuleActionsWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "RuleActionsWidget");
        public static UniqueKey ActiveRulesWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "ActiveRulesWidget");
        public static UniqueKey NotificationGroupsDefaultWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "NotificationGroupsDefaultWidget");

    }
}
