/*
 * Describes the report widget design without header and footer through fixed IWidgetDesignProvider
 * values. It shares the Report layout name with ReportWidgetDesignProvider. It differs from that
 * design in its WidgetKeys and WidgetDesigns entries, script file, entry expression and preview
 * image. This class is public.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class ReportWithNoHeaderAndFooterWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly
        {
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
            // Uses the Report_WithoutHeaderAndFooter entry in both WidgetKeys and WidgetDesigns,
            // while the default report design uses WidgetKeys.Report_Default with
            // WidgetDesigns.Report.
            get { return Themes.Resources.WidgetKeys.Report_WithoutHeaderAndFooter; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.Report; }
        }

        public string UniqueName
        {
            get { return Themes.Resources.WidgetDesigns.Report_WithoutHeaderAndFooter; }
        }

        public string JsFilePath
        {
            get
            {
                return "tenants/themes/compact/widgets/reportwidgets/withnoheaderandfooter.js";
            }
        }

        public string Js
        {
            get
            {
                // The Withnoheaderandfooter segment matches the withnoheaderandfooter.js file from
                // JsFilePath, in the same way the default report pairs Default with default.js.
                return "Ellano.Themes.Compact.Components.ReportWidgets.Withnoheaderandfooter.Instance()";
            }
        }

        public string DefaultSettings
        {
            get
            {
                // Same keys and sizes as the default report settings. Only Name and the image path
                // differ, the image pointing to reportwithoutheader.svg.
                return "{\"Name\": \"Report without Header  \", \"FontSize\": \"14\", \"FontStyle\": \"\", \"KpiHeight\": \"240px\", \"BorderType\": \"solid\", \"BorderWidth\": \"1px\", \"BorderColor\": \"\", \"BorderRadius\": \"4px\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"\",\"image\": \"/tenants/themes/compact/imgs/reportwithoutheader.svg\"}";
            }
        }
    }
}
