/*
 * Describes the Create Module Type form to the forms system. It gives the form's key from the
 * DevOrgs resources and its document type, ModuleTypeEntity. It also gives the client script path
 * and the global variable name of the component that belongs to it.
 */
using Ellano.Platform.Analytics;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using System;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.DevOrgs;
using Resources = Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.FormProviders
{
    using Resources = Ellano.Platform.DevOrgs.Resources;
    public class CreateModuleTypeFormProvider : IForm
    {
        /// <summary>
        /// Holds the namespace-qualified type name, a comma, then the assembly name; it stops
        /// matching if the class or assembly is renamed.
        /// </summary>
        public string Assembly => "Ellano.Platform.FormProviders.CreateModuleTypeFormProvider,Ellano.Platform.FormProviders";

        public string FormName => "Create Module Type";

        /// <summary>
        /// Resources binds to the DevOrgs resources through the alias declared inside the
        /// namespace, so the key is Forms.CreateModuleType there.
        /// </summary>
        public UniqueKey UniqueKey => Resources.Forms.CreateModuleType;

        public string DocTypeUniqueKey => "Ellano.Platform.DevOrgs.Entities.ModuleTypeEntity";

        public string DefaultJsUrl => "platform/devorgs/components/createmoduletype.js";

        public string FormJsVariableName => "Ellano.Platform.DevOrgs.Components.CreateModuleType";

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
