/*
 * Registers the rule provider form in the same way as the rule form: each IForm member returns a
 * constant, pairing RuleProviderEntity with the ruleprovider builder script and a key from
 * Resources.Forms. No state is held, so member order, including UniqueKey placed after Sections,
 * has no effect.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.FormProviders.Automation
{
    /// <summary>
    /// Registers the create-rule-provider form. Sections is always null, so the rule builder script
    /// supplies the layout.
    /// </summary>
    public class CreateNotificationRuleProviderFormProvider : Forms.Providers.IForm
    {
        /// <summary>
        /// As a plain string, this type name is not checked by the compiler and must track the
        /// class's namespace and name.
        /// </summary>
        public string Assembly => @"Ellano.Platform.Automation.Providers.FormProviders.Automation.CreateNotificationRuleProviderFormProvider,Ellano.Platform.Automation";
        public string FormName => "Create NotificationRuleProvider";

        public string DocTypeUniqueKey => "Ellano.Platform.Automation.Entities.RuleProviderEntity";

        public string DefaultJsUrl => "platform/automation/components/rulebuilder/rulebuilder.ruleprovider.js";

        public string FormJsVariableName => "Ellano.Platform.Automation.Components.RuleProvider";


        public List<Forms.Providers.Section> Sections
        {
            get
            {
                return _GetSections();
            }
        }

        public Keys.UniqueKey UniqueKey => Resources.Forms.CreateNotificationRuleProvider;

        /// <summary>
        /// Returns null, not an empty list, on each call, so code iterating Sections must check for
        /// null first.
        /// </summary>
        private List<Forms.Providers.Section> _GetSections()
        {
            return null;
        }
    }
}
