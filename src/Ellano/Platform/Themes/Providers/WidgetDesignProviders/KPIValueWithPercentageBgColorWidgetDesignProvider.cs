/*
 * Returns constant descriptor values for the KPI-layout design run by
 * valuewithpercentagebgcolor.js. DefaultSettings is the longer template, with filled border,
 * background and Details colours.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIValueWithPercentageBgColorWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same string KPIValueWithPercentageWidgetDesignProvider returns; the
        /// progress-bar provider returns it too.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIValueWithPercentageWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_KPISingleValueWithPercentage_BgColor;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// The WidgetDesigns and WidgetKeys members read here both have the name
        /// KPI_KPISingleValueWithPercentage_BgColor.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_KPISingleValueWithPercentage_BgColor;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/valuewithpercentagebgcolor.js";

        /// <summary>
        /// Valuewithpercentagebgcolor recurs as the classname and, in lower case, as the script
        /// file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Valuewithpercentagebgcolor.Instance()";

        /// <summary>
        /// KpiHeight "90px" and a solid 1px border. DetailsBorderColor has its own value rather
        /// than the one most templates share, though DetailsBorderType is "none".
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Percentage Bg Color\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"90px\", " +
                                         "\"BorderType\": \"solid\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#b6b2fc\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#d6d4f6\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#b1aeea\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Valuewithpercentagebgcolor\"}";
    }
}
