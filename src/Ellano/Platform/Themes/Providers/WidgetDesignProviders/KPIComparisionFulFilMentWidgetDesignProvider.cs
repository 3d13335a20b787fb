/*
 * Returns fixed descriptor values for the KPI-layout design driven by kpi_fulfillment.js, with no
 * state. DefaultSettings is the shorter template, with its styling fields left empty.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIComparisionFulFilMentWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same string KPIComparisionWidgetDesignProvider returns, so the two designs
        /// share one type string but differ in keys and script.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIComparisionWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.Kpi_fulfillment;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// WidgetDesigns and WidgetKeys are read through members of the same name.
        /// </summary>
        public string UniqueName => WidgetDesigns.Kpi_fulfillment;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/kpi_fulfillment.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.Kpi_fulfillment.Instance()";

        /// <summary>
        /// Only KpiHeight, count and classname carry values; classname matches the Js segment
        /// Kpi_fulfillment.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Fullfillment\", " +
                                         "\"FontSize\": \"\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"Kpi_fulfillment\"}";
    }
}
