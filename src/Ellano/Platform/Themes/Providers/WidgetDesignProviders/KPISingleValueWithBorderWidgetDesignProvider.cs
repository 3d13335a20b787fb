/*
 * Describes the KPI-layout design run by singlevalueborder.js through getters that return literals
 * or constants. DefaultSettings is the longer template with a solid border and a shorter height.
 */
using System;
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPISingleValueWithBorderWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this class itself in assembly-qualified form.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPISingleValueWithBorderWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_KPISingleValueWithborder;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// UniqueName and WidgetDesignName use the member KPI_KPISingleValueWithborder from two
        /// different constant classes.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_KPISingleValueWithborder;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/singlevalueborder.js";

        /// <summary>
        /// Singlevalueborder recurs as the classname and, in lower case, as the file name above.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Singlevalueborder.Instance()";

        /// <summary>
        /// KpiHeight is "90px" here, against "120px" in the short templates. DetailsBorderColor has
        /// its own value rather than the one shared by most providers here, and DetailsBorderType
        /// is "none".
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Single Value Bottom Border\", " +
                                         "\"FontSize\": \"32\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"90px\", " +
                                         "\"BorderType\": \"solid\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#8fc06b\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#e4ffd0\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#f83f37\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         "\"count\": 0, \"classname\": \"Singlevalueborder\"}";
    }
}
