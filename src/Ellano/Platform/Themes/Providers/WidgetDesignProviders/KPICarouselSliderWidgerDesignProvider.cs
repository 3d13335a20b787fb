/*
 * Supplies constant descriptor values for the KPI-layout design whose script is carouselslider.js,
 * with no state and nothing computed on read. Its DefaultSettings is the shorter template, which
 * has no ListStyleType or Details keys.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPICarouselSliderWidgerDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Assembly-qualified form: type name, comma, assembly name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPICarouselSliderWidgerDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_CarouselSlider;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_Carousel;

        /// <summary>
        /// The file name is the lower-case form of CarouselSlider, the name used in Js and in the
        /// classname setting.
        /// </summary>
        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/carouselslider.js";

        public string Js => "Ellano.Themes.Compact.KpiWidgets.CarouselSlider.Instance()";

        /// <summary>
        /// Only KpiHeight, count and classname carry values here; every styling field starts as an
        /// empty string.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Carousel Slider\", " +
                                         "\"FontSize\": \"\", " +
                                        "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"\", " +
                                         "\"BorderWidth\": \"\", " +
                                         "\"BorderColor\": \"\", " +
                                         "\"BorderRadius\": \"\", " +
                                         "\"BackgroundColor\": \"\", " +
                                         "\"count\": 0, \"classname\": \"CarouselSlider\"}";
    }
}
