/*
 * Describes the split-columns detail widget design. It ties its resource keys to the Details
 * layout, to the detailwidgetsplitcolumn.js script and the expression that creates it, and to
 * default settings in JSON.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class SplitColumnsWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.SplitColumnsWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        public string WidgetDesignName { get { return WidgetKeys.Details_SplitColumns; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_SplitColumns; } }

        /// <summary>
        /// The script file name and the Js class name share the detailwidgetsplitcolumn stem. The
        /// classname in DefaultSettings repeats it too.
        /// </summary>
        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/detailwidgetsplitcolumn.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.Detailwidgetsplitcolumn.Instance()"; } }

        /// <summary>
        /// Default settings JSON; classname Detailwidgetsplitcolumn ties these settings to the
        /// split-column script's class.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Split Columns \", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"Detailwidgetsplitcolumn\"}"; } }
    }
}
