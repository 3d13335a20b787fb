/*
 * Describes the event-template creation form: its name, its Forms.CreateEventTemplate key, and
 * Forms' DocTypesEntity as its document type. It also gives the TemplateNotes script and the
 * component variable used to render the form. Every member returns a constant.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.FormProviders
{
    public class CreateEventTemplateFormProvider : Forms.Providers.IForm
    {
        /// <summary>
        /// Type name and assembly are joined by a comma with no space, in assembly-qualified form.
        /// </summary>
        public string Assembly => @"Ellano.Platform.Automation.Providers.FormProviders.CreateEventTemplateFormProvider,Ellano.Platform.Automation";

        public string FormName => "Create EventTemplate";

        public Keys.UniqueKey UniqueKey => Resources.Forms.CreateEventTemplate;

        /// <summary>
        /// Points at the Forms module's DocTypesEntity rather than an automation entity, and is
        /// given as a full type name string.
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Forms.Entities.DocTypesEntity";

        public string DefaultJsUrl => "platform/automation/components/templatenotes.js";

        public string FormJsVariableName => "Ellano.Platform.Automation.Components.TemplateNotes";

        public List<Forms.Providers.Section> Sections
        {
            get
            {
                return _GetSections();
            }
        }

        private List<Forms.Providers.Section> _GetSections()
        {
            return null;
        }
    }
}
