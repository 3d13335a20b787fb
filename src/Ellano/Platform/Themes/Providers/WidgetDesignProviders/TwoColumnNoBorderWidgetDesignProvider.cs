/*
 * Describes the two-column, no-border detail widget design as fixed values: keys, the Details
 * layout, a script path, a Js value and default settings.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    internal class TwoColumnNoBorderWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.TwoColumnNoBorderWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        /// <summary>
        /// WidgetDesignName, UniqueName and JsFilePath are the same as in
        /// TwoColumnWidgetDesignProvider. Js here is a bare name, not an Instance() call.
        /// </summary>
        public string WidgetDesignName { get { return WidgetKeys.Details_DoubleColumn; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_DoubleColumn; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/default.js"; } }

        public string Js { get { return "_layout_widgets_details_default"; } }

        /// <summary>
        /// The settings use classname Default and the name "Details Custom Design".
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Custom Design \", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"count\": 0, \"classname\": \"Default\"}"; } }
    }
}
