/*
 * Supplies constant registration values for one form through IForm: its own assembly-qualified
 * type name, a display name, a key from Resources.Forms, the rule entity type, and the script path
 * and variable that render it. Members hold no state and can be read in any order.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.FormProviders.Automation
{
    /// <summary>
    /// Registers the create-notification-rule form. Sections is always null, so the rule builder
    /// script supplies the layout.
    /// </summary>
    public class CreateNotificationRuleFormProvider : Forms.Providers.IForm
    {
        /// <summary>
        /// Renaming the class or its namespace leaves this "type,assembly" string stale.
        /// </summary>
        public string Assembly => @"Ellano.Platform.Automation.Providers.FormProviders.Automation.CreateNotificationRuleFormProvider,Ellano.Platform.Automation";

        public string FormName => "Create NotificationRule";

        public Keys.UniqueKey UniqueKey => Resources.Forms.CreateNotificationRule;

        public string DocTypeUniqueKey => "Ellano.Platform.Automation.Entities.RuleEntity";

        public string DefaultJsUrl => "platform/automation/components/rulebuilder/rulebuilder.rule.js";

        public string FormJsVariableName => "Ellano.Platform.Automation.Components.Rule";

        public List<Forms.Providers.Section> Sections
        {
            get
            {
                return _GetSections();
            }
        }

        /// <summary>
        /// Null rather than an empty list, so readers of Sections must null-check before iterating.
        /// </summary>
        private List<Forms.Providers.Section> _GetSections()
        {
            return null;


        }
    }
}
