/*
 * Supplies the fixed description of the KPI-layout widget design whose script is
 * carouselsliderbgcolor.js. Every property is an expression-bodied getter that returns a literal
 * or a constant, so the class holds no state and each read gives the same value. The keys tie the
 * design to a layout, and the script fields plus DefaultSettings give the script and its starting
 * JSON settings.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPICarouselBgColorSliderWidgerDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Type name, then a comma, then the assembly name: the form of an assembly-qualified type
        /// name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPICarouselBgColorSliderWidgerDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_CarouselSliderBgColor;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_CarouselBgColor;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/carouselsliderbgcolor.js";

        /// <summary>
        /// The segment before Instance() matches the classname in DefaultSettings and the
        /// lower-case script file name, so rename all three together.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Carouselsliderbgcolor.Instance()";

        /// <summary>
        /// The literal pieces join into one JSON object, and each must end in a comma so keys stay
        /// separated. Sizes are strings with units ("120px"), FontSize "28" has none, and count is
        /// the number 0.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"KPI_CarouselSliderBgColor\", " +
                                         "\"FontSize\": \"28\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"dashed\", " +
                                         "\"BorderWidth\": \"0px\", " +
                                         "\"BorderColor\": \"#0092ee\", " +
                                         "\"BorderRadius\": \"5px\", " +
                                         "\"BackgroundColor\": \"#feec76\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         " \"count\": 0, \"classname\": \"Carouselsliderbgcolor\"}";
    }
}
