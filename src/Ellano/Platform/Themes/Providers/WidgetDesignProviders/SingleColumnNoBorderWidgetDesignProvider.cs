/*
 * Describes the single-column, no-border detail widget design as fixed values: keys from
 * resources, the Details layout, its script path, its instance expression, and default settings in
 * JSON.
 */
using Ellano.Platform.Themes.Resources;
using System;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    internal class SingleColumnNoBorderWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.SingleColumnNoBorderWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        public string WidgetDesignName { get { return WidgetKeys.Details_SingleColumnNoBorder; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_SingleColumnNoBorder; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/singlecolumn_noborder.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.SingleColumnNoBorder.Instance()"; } }

        /// <summary>
        /// These settings carry no ListStyleType or DetailsBorder* keys, unlike the single-column
        /// design. Their classname SingleColumnNoBorder matches the class in the Js expression.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Single column vertical\", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"SingleColumnNoBorder\"}"; } }
    }
}
