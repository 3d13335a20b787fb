/*
 * Describes the KPI-layout design whose script is twovaluecenterline.js through constant getters
 * only. DefaultSettings is the longer template, with the tallest height among the two-value
 * designs.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPITwoValueLineCenterDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same type string that KPITwoValueDesignProvider returns.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPITwoValueDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        /// <summary>
        /// The key members are named LineCenter while the script and classname use centerline, so
        /// search by each spelling when tracing this design.
        /// </summary>
        public string WidgetDesignName => WidgetKeys.KPI_TwoValue_LineCenter;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        public string UniqueName => WidgetDesigns.KPI_TwoValue_LineCenter;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/twovaluecenterline.js";

        /// <summary>
        /// Twovaluecenterline matches the classname setting and the script file name.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Twovaluecenterline.Instance()";

        /// <summary>
        /// KpiHeight is "180px", FontSize "32", and the border is solid and 1px.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Two Value Line Center\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"180px\", " +
                                         "\"BorderType\": \"solid\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#b0ecb2\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#d8fcd9\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Twovaluecenterline\"}";
    }
}
