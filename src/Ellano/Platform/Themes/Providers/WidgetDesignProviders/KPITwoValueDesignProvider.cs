/*
 * Gives fixed values for the KPI-layout design run by twovalue.js. Its Assembly string is also
 * returned by the background-colour and centre-line two-value providers.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPITwoValueDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself, as type name, comma, assembly name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPITwoValueDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_TwoValue;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_TwoValue;

        /// <summary>
        /// Lower-case form of TwoValue, the segment in Js and the classname in DefaultSettings.
        /// </summary>
        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/twovalue.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.TwoValue.Instance()";

        /// <summary>
        /// This is the short template: every styling field is empty, KpiHeight is "120px" and count
        /// is 0.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Two value\", " +
                                         "\"FontSize\": \"\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"TwoValue\"}";
    }
}
