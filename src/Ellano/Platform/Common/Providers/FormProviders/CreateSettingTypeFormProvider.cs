using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Common.Providers.FormProviders
{

    /// <summary>
    /// Entry form for setting types. Sections returns null, so the form defines no sections.
    /// </summary>
    public class CreateSettingTypeFormProvider : IForm
    {
        /// <summary>
        /// The casing of the type name in this string matches the class name, so a
        /// case-sensitive lookup will find this class.
        /// </summary>
        public string Assembly => "Ellano.Platform.Common.Providers.FormProviders.CreateSettingTypeFormProvider,Ellano.Platform.Common.Providers.AppProvider";

        public string FormName => "Create settingtype";

        public UniqueKey UniqueKey => Forms.Resources.Forms.Createsettingtype;

        public string DocTypeUniqueKey => "Ellano.Platform.Common.Entities.SettingTypeEntity";

        public string DefaultJsUrl => "platform/common/components/settingtype.js";

        public string FormJsVariableName => "Ellano.Platform.Common.Components.SettingType";

        public List<Section> Sections => _GetSections();
        private List<Section> _GetSections()
        {
            return null;
        }
    }
}
