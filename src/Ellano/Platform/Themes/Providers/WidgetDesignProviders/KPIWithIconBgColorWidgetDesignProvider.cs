/*
 * Describes one KPI widget design, the icon-with-background-colour variant, as constant values
 * behind the IWidgetDesignProvider properties. Nothing is computed or stored. Display and unique
 * names come from the Themes.Resources key classes, the script location and entry expression are
 * literals, and DefaultSettings is a fixed JSON string. With no access modifier, this top-level
 * class is internal to its assembly.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    class KPIWithIconBgColorWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
            // Written as type name, a comma, then assembly name, the form .NET uses for
            // assembly-qualified type names.
            get { return "Ellano.Platform.Themes.Providers.DesignProviders.KPIWithIconBgColorWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; }
        }

        public string HtmlUrl
        {
            // Returns null, while ImageUrl returns an empty string, so a null check catches this
            // value but not that one.
            get { return null; }
        }

        public string ImageUrl
        {
            get { return ""; }
        }

        public string WidgetDesignName
        {
            get { return Themes.Resources.WidgetKeys.KPI_Icon_Bg_Color; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.KPI; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.KPI_Icon_Bg_Color; }
        }

        public string JsFilePath
        {
            get
            {
                return "tenants/themes/compact/widgets/kpiwidgets/iconbgcolor.js";
            }
        }

        public string Js
        {
            get
            {
                return "Ellano.Themes.Compact.KpiWidgets.Iconbgcolor.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // JSON in which sizes are strings, such as FontSize "32" with no unit and
                // KpiHeight "90px" with one, and count is the only number. classname "Iconbgcolor"
                // matches the last namespace segment of the Js expression.
                return "{\"Name\": \"Icon Bg Color\", \"FontSize\": \"32\", \"FontStyle\": \"\", \"KpiHeight\": \"90px\", \"BorderType\": \"none\", \"BorderWidth\": \"1px\", \"BorderColor\": \"#baf0b0\", \"BorderRadius\": \"4px\", \"BackgroundColor\": \"#baf0b0\",\"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#ffff0\", \"DetailsBorderRadius\": \"1px\", \"count\": 0, \"classname\": \"Iconbgcolor\"}";
            }
        }
    }
}
