/*
 * Gives the constant descriptor for the KPI-layout design run by default.js. Like every provider
 * here, it returns WidgetLayouts.KPI as its layout.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself, as type name, comma, assembly name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_Default;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_Default;

        /// <summary>
        /// Lower-case form of Default, the segment in Js and the classname setting.
        /// </summary>
        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/default.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.Default.Instance()";

        /// <summary>
        /// This is the short template: only KpiHeight, count and classname carry values, and the
        /// other fields are empty strings.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Default\", " +
                                         "\"FontSize\": \"\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"Default\"}";
    }
}
