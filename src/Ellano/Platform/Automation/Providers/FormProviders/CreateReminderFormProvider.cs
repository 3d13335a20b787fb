/*
 * Describes the reminder creation form. Its key comes from the Reminders resources and its
 * document type is ReminderEntity. It uses the InstantReminder component, whose script lives under
 * the communications path rather than the automation one.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Reminders.Resources;

namespace Ellano.Platform.Automation.Providers.FormProviders
{
    public class CreateReminderFormProvider : Forms.Providers.IForm
    {
        /// <summary>
        /// An assembly-qualified name: the type, then a comma, then the assembly, with no space.
        /// </summary>
        public string Assembly => @"Ellano.Platform.Automation.Providers.FormProviders.CreateReminderFormProvider,Ellano.Platform.Automation";

        public string FormName => "Create Reminder";

        public Keys.UniqueKey UniqueKey => Reminders.Resources.Forms.CreateReminder;

        public string DocTypeUniqueKey => "Ellano.Platform.Reminders.Entities.ReminderEntity";

        /// <summary>
        /// The script path and the variable below both point at the communications module's
        /// InstantReminder component.
        /// </summary>
        public string DefaultJsUrl => "platform/communications/components/reminders/instantreminder.js";

        public string FormJsVariableName => "Ellano.Platform.Communications.Components.InstantReminder";

        public List<Section> Sections
        {
            get
            {
                return _GetSections();
            }
        }

        private List<Section> _GetSections()
        {
            return null;

        }
    }
}
