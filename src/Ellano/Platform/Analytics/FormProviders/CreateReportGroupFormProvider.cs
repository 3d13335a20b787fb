/*
 * Describes the "Create ReportGroup" form to the forms framework, pairing its key with the report
 * group entity type and with the reportgroup.js script and JavaScript variable that draw it. It
 * supplies no server-side sections.
 */
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Forms;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Requests;

namespace Ellano.Platform.Analytics.FormProviders
{
    public class CreateReportGroupFormProvider : Forms.Providers.IForm
    {
        #region Properties

        /// <summary>
        /// Literal assembly-qualified type name ("Namespace.Type,Assembly"); it does not follow the
        /// class if the class is renamed or moved to another assembly.
        /// </summary>
        public string Assembly => "Ellano.Platform.Analytics.FormProviders.CreateReportGroupFormProvider,Ellano.Platform.Analytics";

        public string FormName => "Create ReportGroup";

        public UniqueKey UniqueKey => Resources.Forms.CreateReportGroup;

        public string DocTypeUniqueKey => "Ellano.Platform.Analytics.Entities.ReportGroupEntity";

        public string DefaultJsUrl => "platform/analytics/components/reportbuilder/reportgroup.js";

        public string FormJsVariableName => "Ellano.Platform.Analytics.Reports.ReportGroup";

        /// <summary>
        /// Each read calls _GetSections, which yields null rather than an empty list.
        /// </summary>
        public List<Forms.Providers.Section> Sections => _GetSections();

        #endregion Properties

        #region Private Methods

        private List<Forms.Providers.Section> _GetSections()
        {
            #region Declaration

            return null;

            #endregion Declaration
        }

        #endregion Private Methods
    }
}
