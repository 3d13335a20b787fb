/*
 * Supplies constant values for the KPI-layout design run by valuewithpercentage.js. Its Assembly
 * string is also returned by the background-colour and progress-bar percentage providers.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIValueWithPercentageWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself in assembly-qualified form.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIValueWithPercentageWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_KPISingleValueWithPercentage;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_KPISingleValueWithPercentage;

        /// <summary>
        /// Lower-case form of ValueWithPercentage, which is used in Js and as the classname.
        /// </summary>
        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/valuewithpercentage.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.ValueWithPercentage.Instance()";

        /// <summary>
        /// This is the short template: the styling fields are empty strings, KpiHeight is "120px"
        /// and count is the number 0.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Value Percentage\", " +
                                         "\"FontSize\": \"\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"ValueWithPercentage\"}";
    }
}
