/*
 * Describes the KPI-layout design driven by comparisionbottombarcolor.js as a set of constant
 * getters, with nothing stored or computed. Its DefaultSettings uses the longer template, which
 * adds ListStyleType and four Details keys to the basic style fields.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class KPIComparisionBottomBarColorWidgetDesignProvider : IWidgetDesignProvider
    {
        /// <summary>
        /// Names this same class, written as type name, comma, assembly name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Themes.Providers.DesignProviders.KPIComparisionBottomBarColorWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders";

        public string HtmlUrl => null;

        public string ImageUrl => string.Empty;

        public string WidgetDesignName => WidgetKeys.KPI_ComparisonBottomBar_Color;

        public string WidgetLayoutUniqueName => WidgetLayouts.KPI;

        /// <summary>
        /// UniqueName and WidgetDesignName read members of the same name from WidgetDesigns and
        /// WidgetKeys.
        /// </summary>
        public string UniqueName => WidgetDesigns.KPI_ComparisonBottomBar_Color;

        public string JsFilePath => "tenants/themes/compact/widgets/kpiwidgets/comparisionbottombarcolor.js";

        /// <summary>
        /// The segment before Instance() is the classname at the end of DefaultSettings.
        /// </summary>
        public string Js => "Ellano.Themes.Compact.KpiWidgets.Comparisionbottombarcolor.Instance()";

        /// <summary>
        /// BorderColor and BackgroundColor hold the same value, and BorderType is "none" while
        /// BorderWidth is "1px". Pieces such as "\"#009b84\"," have no trailing space, which JSON
        /// allows.
        /// </summary>
        public string DefaultSettings => "{\"Name\": \"Comparsion Bottom Bar\", " +
                                         "\"FontSize\": \"28\", " +
                                         "\"FontStyle\": \"\", " +
                                         "\"KpiHeight\": \"120px\", " +
                                         "\"BorderType\": \"none\", " +
                                         "\"BorderWidth\": \"1px\", " +
                                         "\"BorderColor\": \"#009b84\", " +
                                         "\"BorderRadius\": \"4px\", " +
                                         "\"BackgroundColor\": \"#009b84\"," +
                                         "\"ListStyleType\": \"\", " +
                                         "\"DetailsBorderType\": \"none\"," +
                                         "\"DetailsBorderWidth\": \"1px\", " +
                                         "\"DetailsBorderColor\": \"#ffff0\", " +
                                         "\"DetailsBorderRadius\": \"1px\", " +
                                         " \"count\": 0, \"classname\": \"Comparisionbottombarcolor\"}";
    }
}
