/*
 * Describes the Report widget layout as fixed values. It pairs the resource key
 * WidgetLayouts.Report with WidgetLayout.Report, the display name "Report" and its
 * reportwidgetprovider.ts config page.
 */
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers.WidgetLayoutProviders
{
    public class ReportWidgetLayoutProvider : IWidgetLayoutProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.WidgetProviders.ReportWidgetLayoutProvider,Ellano.Platform.Providers"; } }

        public string WidgetLayoutName { get { return "Report"; } }

        public string ConfigPageUrl { get { return "reportwidgetprovider.ts"; } }

        public string UniqueName { get { return Resources.WidgetLayouts.Report; } }

        public string ImageUrl { get { return ""; } }

        /// <summary>
        /// The enum member has the same name as the resource key.
        /// </summary>
        public WidgetLayout WidgetLayoutTypeId { get { return WidgetLayout.Report; } }
    }
}
