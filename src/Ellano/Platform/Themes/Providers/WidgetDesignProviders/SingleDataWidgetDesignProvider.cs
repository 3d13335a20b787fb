/*
 * Describes the single-data detail widget design as fixed values. These are its resource keys, the
 * Details layout, the singledata.js script and the expression that creates it, and default
 * settings in JSON.
 */
using Ellano.Platform.Themes.Resources;
using System;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    /// <summary>
    /// Unlike several sibling providers this class is public. Its members are still read-only
    /// constants.
    /// </summary>
    public class SingleDataWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.SingleDataWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        public string WidgetDesignName { get { return WidgetKeys.Details_SingleData; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_SingleData; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/singledata.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.SingleData.Instance()"; } }

        /// <summary>
        /// The settings hold only the basic font, height, border and background keys. Their
        /// classname SingleData matches the Js expression.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Single Data\", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"SingleData\"}"; } }
    }
}
