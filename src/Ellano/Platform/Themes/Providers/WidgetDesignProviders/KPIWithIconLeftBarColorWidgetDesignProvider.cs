/*
 * Describes the KPI left-bar icon widget design as fixed IWidgetDesignProvider values. Names are
 * read from resource key classes, and the script path, entry expression and default JSON settings
 * are literals. It is grouped with the other KPI designs through the shared WidgetLayouts.KPI
 * layout name.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    class KPIWithIconLeftBarColorWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
            get { return "Ellano.Platform.Themes.Providers.DesignProviders.KPIWithIconLeftBarColorWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; }
        }

        public string HtmlUrl
        {
            get { return null; }
        }

        public string ImageUrl
        {
            get { return ""; }
        }

        public string WidgetDesignName
        {
            // WidgetDesignName and UniqueName both use a member named KPI_Left_Bar_color_Icon, but
            // from WidgetKeys and from WidgetDesigns, so they are separate resource values.
            get { return Themes.Resources.WidgetKeys.KPI_Left_Bar_color_Icon; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.KPI; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.KPI_Left_Bar_color_Icon; }
        }

        public string JsFilePath
        {
            get
            {
                // Relative path with no leading slash, unlike the image paths in the report
                // providers' settings, which begin with "/".
                return "tenants/themes/compact/widgets/kpiwidgets/iconleftbarcolor.js";
            }
        }

        public string Js
        {
            get
            {
                return "Ellano.Themes.Compact.KpiWidgets.Iconleftbarcolor.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // Name is "Left Icon Bar". Border, background and details border all use #fde335,
                // with a solid 1px main border and no details border.
                return "{\"Name\": \"Left Icon Bar\", \"FontSize\": \"32\", \"FontStyle\": \"\", \"KpiHeight\": \"90px\", \"BorderType\": \"solid\", \"BorderWidth\": \"1px\", \"BorderColor\": \"#fde335\", \"BorderRadius\": \"4px\", \"BackgroundColor\": \"#fde335\",\"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#fde335\", \"DetailsBorderRadius\": \"1px\", \"count\": 0, \"classname\": \"Iconleftbarcolor\"}";
            }
        }
    }
}
