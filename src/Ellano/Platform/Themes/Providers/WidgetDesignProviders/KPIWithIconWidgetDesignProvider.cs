/*
 * Describes the plain KPI icon widget design with constant IWidgetDesignProvider values. Names
 * come from the Themes.Resources key classes, and the script file, entry expression and default
 * JSON settings are literals. It shares the KPI layout name with the coloured icon variants.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    class KPIWithIconWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
            get { return "Ellano.Platform.Themes.Providers.DesignProviders.KPIWithIconWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; }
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
            get { return Themes.Resources.WidgetKeys.KPI_Icon; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.KPI; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.KPI_Icon; }
        }

        public string JsFilePath
        {
            get
            {
                return "tenants/themes/compact/widgets/kpiwidgets/icon.js";
            }
        }

        public string Js
        {
            get
            {
                // The final Icon segment is the same text as the classname value in
                // DefaultSettings.
                return "Ellano.Themes.Compact.KpiWidgets.Icon.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // Unlike the other three KPI designs, it has no ListStyleType or Details keys,
                // leaves FontSize and all border and background values empty, and sets KpiHeight
                // to 120px instead of 90px.
                return "{\"Name\": \"Icon\", \"FontSize\": \"\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"Icon\"}";
            }
        }
    }
}
