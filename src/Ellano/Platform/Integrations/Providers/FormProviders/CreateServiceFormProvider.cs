using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    using Ellano.Platform.Forms.Entities;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Form for creating a service against ServiceEntity, driven client-side by createservice.js
    /// and the CreateService script object named here.
    /// </summary>
    public class CreateServiceFormProvider : IForm
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreateServiceFormProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IComponent

        /// <summary>
        /// Component Name
        /// </summary>
        public string FormName => "Create Service";

        /// <summary>
        /// UniqueId
        /// </summary>
        public UniqueKey UniqueKey => Forms.CreateService;

        /// <summary>
        /// Represent the entity behind the form
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Integrations.Entities.ServiceEntity";

        /// <summary>
        /// JS objects of the entity behind the form
        /// </summary>
        public string DefaultJsUrl => "platform/integrations/components/createservice.js";

        /// <summary>
        /// Form JS object
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Integrations.Components.CreateService";

        #endregion

        #region Properties

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => this._GetSections();

        #endregion

        /// <summary>
        /// Returns default, so Sections is always null; the form's fields are not defined here.
        /// </summary>
        private List<Section> _GetSections()
        {
            return default;
        }
    }
}
