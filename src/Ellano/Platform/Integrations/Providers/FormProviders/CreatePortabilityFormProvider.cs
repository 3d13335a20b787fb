/*
 * Describes a form to the forms framework: an assembly-qualified type name, display name, key, and
 * the script file and JavaScript variable that provide its client side.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    public class CreatePortabilityFormProvider : IForm
    {
        /// <summary>
        /// Full class name, a comma, then the assembly name, in the form Type.GetType accepts.
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreatePortabilityFormProvider,Ellano.Platform.Integrations";

        public string FormName => "Create Portability Provider";

        public UniqueKey UniqueKey => Ellano.Platform.Portability.Resources.Forms.CreatePortability;

        public string DocTypeUniqueKey => "";

        public string DefaultJsUrl => "platform/portability/components/createportabilityprovider.js";

        public string FormJsVariableName => "Ellano.Platform.Portability.Components.CreatePortabilityProvider";

        /// <summary>
        /// Not stored: each read calls _GetSections anew.
        /// </summary>
        public List<Section> Sections => _GetSections();

        private List<Section> _GetSections()
        {
            return null;
        }
    }
}
