/*
 * Describes the KPI widget layout as fixed values. It pairs the resource key WidgetLayouts.KPI
 * with WidgetLayout.Kpi, the display name "KPI" and its kpiwidgetprovider.ts config page.
 */
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers.WidgetLayoutProviders
{
    public class KPIWidgetLayoutProvider : IWidgetLayoutProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.WidgetProviders.KPIWidgetLayoutProvider,Ellano.Platform.Providers"; } }

        public string WidgetLayoutName { get { return "KPI"; } }

        public string ConfigPageUrl { get { return "kpiwidgetprovider.ts"; } }

        public string UniqueName { get { return Resources.WidgetLayouts.KPI; } }

        public string ImageUrl { get { return ""; } }

        /// <summary>
        /// The enum member is spelled Kpi, while the resource key is KPI.
        /// </summary>
        public WidgetLayout WidgetLayoutTypeId { get { return WidgetLayout.Kpi; } }
    }
}
