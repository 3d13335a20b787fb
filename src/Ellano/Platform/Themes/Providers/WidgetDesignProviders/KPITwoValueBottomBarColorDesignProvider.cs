/*
 * Holds the constant descriptor for the KPI-layout design run by twovaluebottombarcolor.js, with
 * no state. DefaultSettings is the longer template, with the Details and ListStyleType keys.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPITwoValueBottomBarColorDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself in assembly-qualified form.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPITwoValueBottomBarColorDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_TwoValue_BottomBar_color;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// The WidgetKeys and WidgetDesigns members read here share one name.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_TwoValue_BottomBar_color;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/twovaluebottombarcolor.js";

        /// <summary>
        /// The segment before Instance() is the classname value at the end of DefaultSettings.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Twovaluebottombarcolor.Instance()";

        /// <summary>
        /// BorderColor equals BackgroundColor and BorderType is "none", as in the other bottom-bar
        /// and right-bar templates. FontSize is "32" and KpiHeight "120px".
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Two Value Bottom Bar\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"none\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#fcbf36\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#fcbf36\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Twovaluebottombarcolor\"}";
    }
}
