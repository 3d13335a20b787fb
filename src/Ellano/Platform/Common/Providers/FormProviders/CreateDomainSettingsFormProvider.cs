/*
 * Registers the form used to create domain settings. It links the form key to the
 * DomainSettingsEntity type name, the client script at DefaultJsUrl and the JavaScript variable
 * that names the component.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Common.Providers.FormProviders
{

    public class CreateDomainSettingsFormProvider : IForm
    {
        public string Assembly => "Ellano.Platform.Common.Providers.FormProviders.CreateDomainSettingsFormProvider,Ellano.Platform.Common.Providers.AppProvider";

        public string FormName => "Create DomainSettings";

        public UniqueKey UniqueKey => Forms.Resources.Forms.CreateDomainSettings;

        public string DocTypeUniqueKey => "Ellano.Platform.Common.Entities.DomainSettingsEntity";

        public string DefaultJsUrl => "platform/common/components/domainsettings.js";

        public string FormJsVariableName => "Ellano.Platform.Common.Components.DomainSettings";

        /// <summary>
        /// Calls _GetSections on every read, and that method returns null, so this provider
        /// supplies no sections.
        /// </summary>
        public List<Section> Sections => _GetSections();
        private List<Section> _GetSections()
        {
            return null;
        }
    }
}
