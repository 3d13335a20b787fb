using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    using Ellano.Platform.Forms.Entities;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Integrations.Entities;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Form for creating an integrator against IntegratorEntity; the client script
    /// createintegrator.js and the object named in FormJsVariableName drive the form.
    /// </summary>
    public class CreateIntegratorFormProvider : IForm
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreateIntegratorFormProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IComponent

        public string FormName => "Create Integrator";

        /// <summary>
        /// UniqueId
        /// </summary>
        public UniqueKey UniqueKey => Forms.CreateIntegrator;

        /// <summary>
        /// Represent the entity behind the form
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Integrations.Entities.IntegratorEntity";

        /// <summary>
        /// JS objects of the entity behind the form
        /// </summary>
        public string DefaultJsUrl => "platform/integrations/components/createintegrator.js";

        /// <summary>
        /// Form JS object
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Integrations.Components.CreateIntegrator";

        #endregion

        #region Properties

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => this._GetSections();

        #endregion

        /// <summary>
        /// Returns null, so Sections is null, and any layout has to come from the client script.
        /// </summary>
        private List<Section> _GetSections()
        {
            return default;
        }
    }
}
