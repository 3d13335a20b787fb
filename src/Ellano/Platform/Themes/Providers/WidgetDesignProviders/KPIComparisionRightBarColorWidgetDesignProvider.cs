/*
 * Describes, through constant getters only, the KPI-layout design whose script is
 * comparisionrightbarcolor.js. DefaultSettings is the longer template, with the Details keys, and
 * gives filled-in border and background values.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIComparisionRightBarColorWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same type string as in KPIComparisionWidgetDesignProvider and
        /// KPIComparisionFulFilMentWidgetDesignProvider.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIComparisionWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_ComparisonRightBar_color;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_ComparisonRightBar_color;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/comparisionrightbarcolor.js";

        /// <summary>
        /// Comparisionrightbarcolor here also appears as the classname and, in lower case, as the
        /// script file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Comparisionrightbarcolor.Instance()";

        /// <summary>
        /// FontSize is "22" here, against "28" in the bottom-bar variant. BorderColor equals
        /// BackgroundColor, and BorderType "none" comes with BorderWidth "1px".
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Comparsion Right Bar\", " +
                                         "\"FontSize\": \"22\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"none\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#88c241\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#88c241\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Comparisionrightbarcolor\"}";
    }
}
