/*
 * Describes the two-column detail widget design. It ties its resource keys to the Details layout,
 * to the default.js script and the Default instance expression, and to default settings in JSON.
 */
using Ellano.Platform.Themes.Resources;
using System;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    public class TwoColumnWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.TwoColumnWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        /// <summary>
        /// The design name and unique key are the same constants that
        /// TwoColumnNoBorderWidgetDesignProvider returns.
        /// </summary>
        public string WidgetDesignName { get { return WidgetKeys.Details_DoubleColumn; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_DoubleColumn; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/default.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.Default.Instance()"; } }

        /// <summary>
        /// These settings add ListStyleType and the DetailsBorder* keys, and their classname
        /// Default matches the Js expression.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Double column \", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#ffff0\", \"DetailsBorderRadius\": \"1px\", \"count\": 0, \"classname\": \"Default\"}"; } }
    }
}
