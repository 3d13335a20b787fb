/*
 * Declares a data-list form through constant properties: type name, display name, key, entity type
 * name, builder script path and variable. Sections resolves to null on each read.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Entities;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Providers.FormProviders
{
    /// <summary>
    /// No access modifier is given, so this class is internal to its assembly.
    /// </summary>
    class CreateDataListFormProvider : IForm
    {
        public string Assembly => "Ellano.Platform.DataSources.Providers.FormProviders.CreateDataListFormProvider,Ellano.Platform.DataSources";

        public string FormName => "Create DataList";

        public UniqueKey UniqueKey => DataSources.Resources.Forms.CreateDataList;

        public string DocTypeUniqueKey => "Galmelio.Platform.DataSources.Entities.DataListEntity";

        public string DefaultJsUrl => "platform/datasources/components/datalistbuilder/datalistbuilder.js";
        public string FormJsVariableName => "Ellano.Platform.DataSources.Components.DatalistBuilder";
        public List<Section> Sections => _GetSections();

        private List<Section> _GetSections()
        {
            // Returns null rather than an empty list. Callers of Sections must handle null.
            return null;
        }
    }
}
