/*
 * Describes the Detail widget layout as fixed values. It gives a display name, a config page and
 * an enum id, plus the unique key WidgetLayouts.Details that detail widget designs return as their
 * layout.
 */
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers.WidgetLayoutProviders
{
    public class DetailWidgetLayoutProvider : IWidgetLayoutProvider
    {
        public string Assembly { get { return "Ellano.Platform.Themes.Providers.WidgetProviders.DetailWidgetLayoutProvider,Ellano.Platform.Providers"; } }

        public string WidgetLayoutName { get { return "Detail"; } }

        public string ConfigPageUrl { get { return "detailwidgetprovider.ts"; } }

        public string UniqueName { get { return Resources.WidgetLayouts.Details; } }

        public string ImageUrl { get { return ""; } }

        /// <summary>
        /// The enum value WidgetLayout.Detail is paired with the resource key above.
        /// </summary>
        public WidgetLayout WidgetLayoutTypeId { get { return WidgetLayout.Detail; } }
    }
}
