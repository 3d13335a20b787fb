namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    using System.Collections.Generic;

    using Ellano.Platform.Forms.Entities;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Form for creating a provider against ProviderEntity, driven client-side by createprovider.js
    /// and the CreateProvider script object named here.
    /// </summary>
    public class CreateProviderFormProvider : IForm
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreateProviderFormProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IComponent

        /// <summary>
        /// Component Name
        /// </summary>
        public string FormName => "Create Provider";

        /// <summary>
        /// UniqueId
        /// </summary>
        public UniqueKey UniqueKey => Forms.CreateProvider;

        /// <summary>
        /// Represent the entity behind the form
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Integrations.Entities.ProviderEntity";

        /// <summary>
        /// JS objects of the entity behind the form
        /// </summary>
        public string DefaultJsUrl => "platform/integrations/components/createprovider.js";

        /// <summary>
        /// Form JS object
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Integrations.Components.CreateProvider";

        #endregion

        #region Properties

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => this._GetSections();

        #endregion

        /// <summary>
        /// Returns default, so Sections is always null for this form, and callers must handle a
        /// null list.
        /// </summary>
        private List<Section> _GetSections()
        {
            return default;
        }
    }
}
