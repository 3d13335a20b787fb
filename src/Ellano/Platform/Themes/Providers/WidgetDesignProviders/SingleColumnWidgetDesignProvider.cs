/*
 * Describes the single-column detail widget design. It ties its resource keys to the Details
 * layout, to the singlecolumn.js script and the expression that creates it, and to default
 * settings in JSON.
 */
using Ellano.Platform.Themes.Resources;
using System;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    internal class SingleColumnWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.SingleColumnWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        public string WidgetDesignName { get { return WidgetKeys.Details_SingleColumn; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_SingleColumn; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/singlecolumn.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.SingleColumn.Instance()"; } }

        /// <summary>
        /// Compared with the no-border variant, these settings add ListStyleType and four
        /// DetailsBorder* keys, with DetailsBorderType "none". Their classname SingleColumn matches
        /// the Js expression.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Single Column\", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#ffff0\", \"DetailsBorderRadius\": \"1px\",  \"count\": 0, \"classname\": \"SingleColumn\"}"; } }
    }
}
