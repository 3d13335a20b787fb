/*
 * Static keys for this module's forms, each built from the shared KeyParameters values with
 * UniqueType.Form and a form name.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Resources
{
    public class Forms
    {
        /// <summary>
        /// The empty public constructor allows instances, but every key is static and is read
        /// through the class name.
        /// </summary>
        public Forms()
        {

        }
        /// <summary>
        /// CreateNotificationRule, CreateNotificationRuleProvider and CreateEventTemplate reuse
        /// names that RoleSettings also uses for endpoint keys. Only the UniqueType argument
        /// separates each pair.
        /// </summary>
        public static UniqueKey CreateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateNotificationRule");
        public static UniqueKey CreateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateNotificationRuleProvider");
        public static UniqueKey CreateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateEventTemplate");
        public static UniqueKey CreateInstantNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateInstantNotification");
        public static UniqueKey CreateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateNotificationGroup");
    }
}
