/*
 * Describes the Create Development Organization form to the forms system. It gives the form's key
 * from the DevOrgs resources and its document type, DevOrgEntity. It also gives the client script
 * path and the global variable name of the component that belongs to it.
 */
using Ellano.Platform.Analytics;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.DevOrgs;
using Resources = Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.FormProviders
{
    using Resources = Ellano.Platform.DevOrgs.Resources;
    public class CreateDevOrgFormProvider : IForm
    {
        /// <summary>
        /// Holds the namespace-qualified type name, a comma, then the assembly name; it stops
        /// matching if the class or assembly is renamed.
        /// </summary>
        public string Assembly => "Ellano.Platform.FormProviders.CreateDevOrgFormProvider,Ellano.Platform.FormProviders";

        public string FormName => "Create Development Organization";

        public UniqueKey UniqueKey => Resources.Forms.CreateDevOrg;

        /// <summary>
        /// This is a plain string, so renaming DevOrgEntity will not update it, unlike a typeof
        /// reference.
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.DevOrgs.Entities.DevOrgEntity";

        public string DefaultJsUrl => "platform/devorgs/components/createdevorg.js";

        public string FormJsVariableName => "Ellano.Platform.DevOrgs.Components.CreateDevOrg";

        /// <summary>
        /// Gets the Sections.
        /// </summary>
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
