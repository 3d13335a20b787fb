/*
 * Describes a fixed "App Details" widget tied to the App Store app. It is a modern, full-width
 * component loaded from a script, and most other display fields are empty or null. Every property
 * is a constant expression, so the provider holds no state and needs no call order.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Providers.WidgetProviders
{
    public class AppStoreDetailsWidgetProvider : IWidgetProvider
    {
        /// <summary>
        /// Written as "type name,assembly name", naming this class inside the
        /// Ellano.Platform.Providers assembly.
        /// </summary>
        public string Assembly => "Ellano.Platform.Providers.WidgetProviders.AppStoreDetailsWidgetProvider,Ellano.Platform.Providers";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";
        public string Icon => null;
        /// <summary>
        /// Holds a script path and, after the comma, a call expression. The component is located
        /// through this value, since WidgetUrl, Js and TemplateText are all empty.
        /// </summary>
        public string FilePath => "platform/appstore/components/appstore.js,Ellano.Platform.AppStore.Components.AppStore.Instance()";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "App Details";
        /// <summary>
        /// UniqueId is null while UniqueKey below carries the widget's key, so callers should
        /// identify it by UniqueKey.
        /// </summary>
        public UniqueKey UniqueId => null;
        public string Parameter => "";
        public string LinkUrl => "";
        /// <summary>
        /// A new single-item list is built on each read, so changing it does not alter later reads.
        /// </summary>
        public List<UniqueKey> AppProviders => new() { Ellano.Platform.Apps.Resources.Apps.AppStore };
        public UniqueKey UniqueKey => Widgets.AppDetails;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => WidgetFormat.Modern;
        public WidgetType WidgetType => WidgetType.Component;
        public ColumnWidth Width => ColumnWidth.TwelveInches;
        public string WidgetLayoutUniqueName => null;
        public string WidgetDesignName => null;
        public string WidgetUrl => "";
        public string Js => "";
        public string TemplateText => "";
        public List<AppConfiguration> GetAppConfigurations()
        {
            // Returns an empty list rather than null, so callers can enumerate it without a null
            // check.
            return new List<AppConfiguration> { };
        }
    }
}
