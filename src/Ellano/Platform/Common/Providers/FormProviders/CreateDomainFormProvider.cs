/*
 * Describes the Create Domain form to the forms framework: its key, the document type it edits,
 * and the script file and JavaScript variable that drive it on the page. Every member is a
 * read-only property with no state.
 */
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Common.Providers.FormProviders
{
    public class CreateDomainFormProvider : IForm
    {
        public string Assembly => "Ellano.Platform.Common.Providers.FormProviders.CreateDomainFormProvider,Ellano.Platform.Common.Providers.AppProvider";
        public string FormName => "Create Domian";
        /// <summary>
        /// The form is looked up by this key, and DocTypeUniqueKey names the entity type the form
        /// works on.
        /// </summary>
        public UniqueKey UniqueKey => Forms.Resources.Forms.CreateDomain;
        public string DocTypeUniqueKey => "Ellano.Platform.Common.Entities.DomainsEntity";
        public string DefaultJsUrl => "platform/common/components/domain.js";
        /// <summary>
        /// FormJsVariableName names the object that the script at DefaultJsUrl is expected to
        /// define, so the two values change together.
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Common.Components.Domain";
        /// <summary>
        /// Sections runs _GetSections on every read, and that returns null rather than an empty
        /// list.
        /// </summary>
        public List<Section> Sections => _GetSections();
        private List<Section> _GetSections()
        {
            return null;
        }
    }
}
