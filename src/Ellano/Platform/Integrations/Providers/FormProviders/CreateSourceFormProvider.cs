namespace Ellano.Platform.Integrations.Providers.FormProviders
{
    using System.Collections.Generic;
    using Ellano.Platform.Forms.Entities;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Form for creating a source, bound to SourceEntity in the Sources namespace, with its script
    /// taken from the sources component folder rather than integrations.
    /// </summary>
    public class CreateSourceFormProvider : IForm
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.FormProviders.CreateSourceFormProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IComponent

        /// <summary>
        /// Component Name
        /// </summary>
        public string FormName => "Create Source";

        /// <summary>
        /// UniqueId
        /// </summary>
        public UniqueKey UniqueKey => Forms.CreateSource;

        /// <summary>
        /// Represent the entity behind the form
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Sources.Entities.SourceEntity";

        /// <summary>
        /// JS objects of the entity behind the form
        /// </summary>
        public string DefaultJsUrl => "platform/sources/components/source.js";

        /// <summary>
        /// Form JS object
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.Sources.Components.CreateSource";

        #endregion

        #region Properties

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => this._GetSections();

        #endregion

        /// <summary>
        /// Returns default, so Sections is always null; any field layout comes only from the client
        /// script.
        /// </summary>
        private List<Section> _GetSections()
        {
            return default;
        }
    }
}
