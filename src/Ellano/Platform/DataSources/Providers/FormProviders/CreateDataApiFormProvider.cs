/*
 * Declares a form entirely through constant properties: its assembly-qualified type name, display
 * name, key, entity type name, script path and script variable name. Sections is recomputed on
 * every read through _GetSections, which returns null, so this provider declares no section layout
 * of its own.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Providers.FormProviders
{
    /// <summary>
    /// CreateDataApiFormProvider class
    /// </summary>
    public class CreateDataApiFormProvider : IForm
    {
        /// <summary>
        /// Assembly
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.FormProviders.CreateDataApiFormProvider,Ellano.Platform.DataSources";

        /// <summary>
        /// FormName
        /// </summary>
        public string FormName => "Create DataApi";

        /// <summary>
        /// UniqueKey
        /// </summary>
        public UniqueKey UniqueKey => DataSources.Resources.Forms.CreateDataApi;

        /// <summary>
        /// DocTypeUniqueKey
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.DataSources.Entities.DataApiEntity";

        /// <summary>
        /// DefaultJsUrl
        /// </summary>
        public string DefaultJsUrl => "platform/dataapis/components/apibuilder.js";

        /// <summary>
        /// FormJsVariableName
        /// </summary>
        public string FormJsVariableName => "Ellano.Platform.DataApis.Components.ApiBuilder";

        /// <summary>
        /// Sections
        /// </summary>
        public List<Section> Sections => _GetSections();

        /// <summary>
        /// _GetSections
        /// </summary>
        private List<Section> _GetSections()
        {
            // Returns null, not an empty list. Code that enumerates Sections must check for null
            // before looping.
            return null;
        }
    }
}
