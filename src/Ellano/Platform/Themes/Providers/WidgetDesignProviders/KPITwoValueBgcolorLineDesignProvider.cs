/*
 * Returns constant descriptor values for the KPI-layout design whose script is twovaluebgcolor.js.
 * DefaultSettings is the longer template, with a solid 1px border and filled colours.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPITwoValueBgcolorLineDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same string KPITwoValueDesignProvider returns;
        /// KPITwoValueLineCenterDesignProvider returns it too.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPITwoValueDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_TwoValue_BgColor;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// WidgetDesigns and WidgetKeys are read through members of the same name,
        /// KPI_TwoValue_BgColor.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_TwoValue_BgColor;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/twovaluebgcolor.js";

        /// <summary>
        /// Twovaluebgcolor is also the classname setting and, in lower case, the script file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Twovaluebgcolor.Instance()";

        /// <summary>
        /// FontSize "20" and KpiHeight "90px"; BorderColor and BackgroundColor hold different
        /// values here.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Two Value Bg Color\", " +
                                         "\"FontSize\": \"20\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"90px\", " +
                                         "\"BorderType\": \"solid\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#d4a192\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#f0cdc3\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Twovaluebgcolor\"}";
    }
}
