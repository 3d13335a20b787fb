/*
 * Describes the custom detail widget design. It ties the design key to the Details layout, to its
 * script file and the expression that creates it, and to default settings in JSON. All values are
 * fixed strings or resource constants.
 */
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.WidgetDesignProviders
{
    internal class CustomWidgetDesignProvider : IWidgetDesignProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.DesignProviders.CustomWidgetDesignProvider,Ellano.Platform.Themes.Providers.DesignProviders"; } }

        /// <summary>
        /// HtmlUrl is null while ImageUrl is an empty string, so a consumer checking these must
        /// handle both forms.
        /// </summary>
        public string HtmlUrl { get { return null; } }

        public string ImageUrl { get { return ""; } }

        public string WidgetDesignName { get { return WidgetKeys.Details_Custom; } }

        public string WidgetLayoutUniqueName { get { return WidgetLayouts.Details; } }

        public string UniqueName { get { return WidgetDesigns.Details_Custom; } }

        public string JsFilePath { get { return "tenants/themes/compact/widgets/detailwidgets/customdesign.js"; } }

        public string Js { get { return "Ellano.Themes.Compact.DetailWidgets.CustomDesign.Instance()"; } }

        /// <summary>
        /// Its settings add list-style and DetailsBorder* keys, and its classname CustomDesign
        /// matches the class in the Js expression.
        /// </summary>
        public string DefaultSettings { get { return "{\"Name\": \"Details Custom Design \", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#ffff0\", \"DetailsBorderRadius\": \"1px\",  \"count\": 0, \"classname\": \"CustomDesign\"}"; } }
    }
}
