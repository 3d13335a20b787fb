/*
 * Holds the fixed descriptor for the KPI-layout design driven by
 * valuewithpercentageprogressbar.js, with no state and nothing computed. DefaultSettings is the
 * longer template, with the Details keys.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIValueWithPercentageProgressBarWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// This is the same type string KPIValueWithPercentageWidgetDesignProvider returns.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIValueWithPercentageWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_KPISingleValueWithPercentage_ProgressBar;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// UniqueName and WidgetDesignName use same-named members of WidgetDesigns and WidgetKeys.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_KPISingleValueWithPercentage_ProgressBar;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/valuewithpercentageprogressbar.js";

        /// <summary>
        /// The segment before Instance() is the classname value in DefaultSettings.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Valuewithpercentageprogressbar.Instance()";

        /// <summary>
        /// BorderColor equals BackgroundColor and BorderType is "none". KpiHeight is "90px", as in
        /// the other percentage template with filled values.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Percentage Progess Bar\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"90px\", " +
                                         "\"BorderType\": \"none\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#bed0f0\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#bed0f0\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Valuewithpercentageprogressbar\"}";
    }
}
