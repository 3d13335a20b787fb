/*
 * Describes the default report widget design, the version with a header, as constant
 * IWidgetDesignProvider values. It ties the design to the Report layout rather than the KPI one.
 * It points to a script under reportwidgets and supplies default JSON settings that include a
 * preview image path. This class is public, unlike the KPI providers.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class ReportWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
            // The assembly part here is Ellano.Platform.Providers, not the DesignProviders
            // assembly named by the KPI providers.
            get { return "Ellano.Platform.Themes.Providers.DesignProviders.ReportWidgetDesignProvider,Ellano.Platform.Providers"; }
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
            get { return Themes.Resources.WidgetKeys.Report_Default; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.Report; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.Report; }
        }

        public string JsFilePath
        {
            get
            {
                return "tenants/themes/compact/widgets/reportwidgets/default.js";
            }
        }

        public string Js
        {
            get
            {
                // The report scripts sit under a Components segment in the namespace, which the
                // KPI entry expressions do not have.
                return "Ellano.Themes.Compact.Components.ReportWidgets.Default.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // Sizes are larger than the KPI defaults: FontSize 14 and KpiHeight 240px.
                // BorderColor, BackgroundColor and classname are left empty, and an extra image
                // key holds a root-relative SVG path.
                return "{\"Name\": \"Report with Header  \", \"FontSize\": \"14\", \"FontStyle\": \"\", \"KpiHeight\": \"240px\", \"BorderType\": \"solid\", \"BorderWidth\": \"1px\", \"BorderColor\": \"\", \"BorderRadius\": \"4px\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"\",\"image\": \"/tenants/themes/compact/imgs/reportwithheader.svg\"}";
            }
        }
    }
}
