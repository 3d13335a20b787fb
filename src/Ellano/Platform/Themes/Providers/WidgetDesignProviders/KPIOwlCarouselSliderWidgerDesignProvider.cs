/*
 * Gives fixed values describing the KPI-layout design whose script is owlcarouselslider.js.
 * DefaultSettings uses the short key set but fills in every styling field.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIOwlCarouselSliderWidgerDesignProvider : IWidgetDesignProvider
    {
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPICarouselSliderWidgerDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        /// <summary>
        /// The WidgetKeys and WidgetDesigns members read here share the name KPI_OwlCarouselSlider.
        /// </summary>
        public string WidgetDesignName => WidgetKeys.KPI_OwlCarouselSlider;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_OwlCarouselSlider;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/owlcarouselslider.js";

        /// <summary>
        /// Owlcarouselslider matches the classname setting and the script file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Owlcarouselslider.Instance()";

        /// <summary>
        /// The border is dashed with BorderWidth "2px"; the background-colour carousel provider
        /// uses "0px" with the same type and colour. There are no Details or ListStyleType keys
        /// here.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Owl Carousel\", " +
                                         "\"FontSize\": \"28\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"dashed\", " +
                                         "\"BorderWidth\": \"2px\", " +
                                         "\"BorderColor\": \"#0092ee\", " +
                                         "\"BorderRadius\": \"1px\", " +
                                         "\"BackgroundColor\": \"#feec76\", " +
                                         "\"count\": 0, \"classname\": \"Owlcarouselslider\"}";
    }
}
