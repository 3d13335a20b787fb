/*
 * Holds the constant descriptor for the KPI-layout design run by comparision.js. The right-bar and
 * fulfillment providers return this class's Assembly string as their own.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIComparisionWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself, as type name, comma, assembly name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIComparisionWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_Comparison;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_Comparison;

        /// <summary>
        /// Lower-case form of Comparision, the segment in Js and the classname in DefaultSettings.
        /// </summary>
        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/comparision.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.Comparision.Instance()";

        /// <summary>
        /// This is the short template: the styling fields are empty, KpiHeight is "120px" and count
        /// is 0.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Comaparsion\", " +
                                         "\"FontSize\": \"\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"Comparision\"}";
    }
}
