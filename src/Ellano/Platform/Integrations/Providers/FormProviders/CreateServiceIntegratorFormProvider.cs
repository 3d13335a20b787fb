using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    using Ellano.Platform.Forms.Entities;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Form for ServiceIntegratorEntity; its script file and JS object are named
    /// CreateServiceProvider, not CreateServiceIntegrator, so keep both names in step if either is
    /// renamed.
    /// </summary>
    public class CreateServiceIntegratorFormProvider : IForm
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreateServiceIntegratorFormProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IComponent

        public string FormName => "Create Service Integrator";

        /// <summary>
        /// UniqueId
        /// </summary>
        public UniqueKey UniqueKey => Forms.CreateServiceIntegrator;

        /// <summary>
        /// Represent the entity behind the form
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Integrations.Entities.ServiceIntegratorEntity";

        /// <summary>
        /// JS objects of the entity behind the form
        /// </summary>
        public string DefaultJsUrl => "platform/integrations/components/createserviceprovider.js";

        /// <summary>
        /// Form JS object
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Integrations.Components.CreateServiceProvider";

        #endregion

        #region Properties

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => this._GetSections();

        #endregion

        /// <summary>
        /// Returns default, so Sections is always null for this form and callers must cope with the
        /// absence.
        /// </summary>
        private List<Section> _GetSections()
        {
            return default;
        }
    }
}
