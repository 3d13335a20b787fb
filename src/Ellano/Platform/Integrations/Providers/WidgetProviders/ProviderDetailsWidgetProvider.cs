/*
 * Describes a full-width HTML report widget for provider details, tied to the providers report key
 * and the providers app key. On top of the usual widget properties, it implements the
 * detail-widget contract through DetailWidgetProperties, which returns two label and value rows
 * whose values are double-brace placeholders naming ProviderName and IntegratorTypeName. The
 * layout and design names come from theme resources. Each member returns a constant or a freshly
 * built list, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    public class ProviderDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider
    {
        /// <summary>
        /// Type-and-assembly name of this class; renaming it, moving its namespace or changing its
        /// assembly requires editing this string.
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.ProviderDetailsWidgetProvider,Ellano.Platform.Integrations";

        public string Description => "";
        public string Icon => null;
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Provider Details";
        public UniqueKey ReportUniqueId => Resources.Reports.ProvidersReport;
        public string Parameter => "providerid:=:providerid:1";
        public string LinkUrl => "";

        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Resources.Apps.Providers };
        /// <summary>
        /// Builds a new list on each call. PropertyIndex values 0 and 1 follow insertion order, so
        /// a third row would take index 2 and be added after these.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            var templateDatas = new List<DetailWidgetProperty>();
            var detailWidgetProperty = new DetailWidgetProperty
            {
                Label = "Provider Name",
                Value = "{{ProviderName}}",
                PropertyIndex = 0,
                HyperLink = null
            };
            templateDatas.Add(detailWidgetProperty);
            // The variable is pointed at a new object instead of being changed in place, so the
            // first row already added keeps its own values.
            detailWidgetProperty = new DetailWidgetProperty
            {
                Label = "Provider Type",
                Value = "{{IntegratorTypeName}}",
                PropertyIndex = 1,
                HyperLink = null
            };
            templateDatas.Add(detailWidgetProperty);
            return templateDatas;
        }

        public UniqueKey UniqueKey => Resources.Widgets.ProviderDetails;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => Themes.Enums.WidgetFormat.Html;
        public WidgetType WidgetType => Themes.Enums.WidgetType.Report;
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Details;
        public string WidgetDesignName => Themes.Resources.WidgetKeys.Details_DoubleColumn;
        public string Js => "";

        /// <summary>
        /// Returns an empty list rather than null, so callers can iterate it directly.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
