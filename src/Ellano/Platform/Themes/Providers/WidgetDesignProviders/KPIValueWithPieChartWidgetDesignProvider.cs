/*
 * Describes the KPI-layout design whose script is singlevaluepiechart.js, through getters that
 * return literals or constants. DefaultSettings uses the short key set with every styling field
 * filled.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIValueWithPieChartWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIValueWithPieChartWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        /// <summary>
        /// The WidgetKeys and WidgetDesigns members read here share the name
        /// KPI_KPISingleValueWithPie_Icon.
        /// </summary>
        public string WidgetDesignName => WidgetKeys.KPI_KPISingleValueWithPie_Icon;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_KPISingleValueWithPie_Icon;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/singlevaluepiechart.js";

        /// <summary>
        /// Singlevaluepiechart matches the classname setting and the script file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Singlevaluepiechart.Instance()";

        /// <summary>
        /// KpiHeight "180px" with a solid 1px border. There are no Details or ListStyleType keys,
        /// so this template has the same key set as the empty short ones.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Value center\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"180px\", " +
                                         "\"BorderType\": \"solid\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#fcc09b\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#ffeadd\", " +
                                         "\"count\": 0, \"classname\": \"Singlevaluepiechart\"}";
    }
}
