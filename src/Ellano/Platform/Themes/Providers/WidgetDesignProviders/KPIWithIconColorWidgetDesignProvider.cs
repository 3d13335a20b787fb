/*
 * Describes the KPI icon-colour widget design through constant IWidgetDesignProvider values:
 * resource-key names, a script path, a script entry expression and a JSON default-settings string.
 * It names the same KPI layout as the other KPI providers. It differs from the background-colour
 * variant only in its keys, script and settings values. As a top-level class without an access
 * modifier, it is internal.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    class KPIWithIconColorWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
            get { return "Ellano.Platform.Themes.Providers.DesignProviders.KPIWithIconColorWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; }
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
            get { return Themes.Resources.WidgetKeys.KPI_Icon_Color; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.KPI; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.KPI_Icon_Color; }
        }

        public string JsFilePath
        {
            get
            {
                return "tenants/themes/compact/widgets/kpiwidgets/iconcolor.js";
            }
        }

        public string Js
        {
            get
            {
                // A JavaScript call expression rather than a path. Its Iconcolor segment mirrors
                // the iconcolor.js file name given by JsFilePath.
                return "Ellano.Themes.Compact.KpiWidgets.Iconcolor.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // Same keys as the background-colour variant, but BorderType is solid, so the
                // #8fc06b border shows around the #e4ffd0 background. classname "Iconcolor" ties
                // back to the Js expression.
                return "{\"Name\": \"Icon Color\", \"FontSize\": \"32\", \"FontStyle\": \"\", \"KpiHeight\": \"90px\", \"BorderType\": \"solid\", \"BorderWidth\": \"1px\", \"BorderColor\": \"#8fc06b\", \"BorderRadius\": \"4px\", \"BackgroundColor\": \"#e4ffd0\",\"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#e4ffd0\", \"DetailsBorderRadius\": \"1px\",  \"count\": 0, \"classname\": \"Iconcolor\"}";
            }
        }
    }
}
