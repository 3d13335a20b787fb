/*
 * Describes a two-column detail widget for a development organization, taking its report, app and
 * widget keys from DevOrgs.Resources. DetailWidgetProperties builds, on each call, the two
 * labelled rows the widget shows, with values written as double-braced field tokens. Members not
 * declared here may come from BaseWidgetProvider. App configurations are an empty list.
 */
using System.Collections.Generic;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Apps.Enums;
using Ellano.Core;

namespace Ellano.Platform.Apps.Providers.WidgetProviders
{
    public class DevOrgDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProviders.DevOrgDetailsWidgetProvider,Ellano.Platform.Apps.Providers";
        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "Devlopment Organization Details";

        /// <summary>
        /// The report key comes from DevOrgs.Resources.Reports, so the rows below are expected to
        /// be filled from that report's fields.
        /// </summary>
        public UniqueKey ReportUniqueId => DevOrgs.Resources.Reports.DevOrgs;

        /// <summary>
        /// The value names devorgid and is handed on as text; this class does not parse it.
        /// </summary>
        public string Parameter => "devorgid:=:devorgid:1";

        public string LinkUrl => "";

        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                DevOrgs.Resources.Apps.DevOrgs
            };

        /// <summary>
        /// Builds a new list per call. Each PropertyIndex equals the item's position in the list,
        /// name at 0 and short code at 1. A row added later would follow at index 2.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            var properties = new List<DetailWidgetProperty>();

            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "Development Organization Name",
                Value = "{{devorgname}}",
                PropertyIndex = 0,
                HyperLink = null,
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Short Code",
                Value = "{{shortcode}}",
                PropertyIndex = 1,
                HyperLink = null
            };
            properties.Add(property);

            return properties;
        }

        public UniqueKey UniqueKey => DevOrgs.Resources.Widgets.DevOrgDetails;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Details;

        public string WidgetDesignName => Themes.Resources.WidgetKeys.Details_DoubleColumn;

        public string Js => "";
        /// <summary>
        /// AppUniqueId returns the same widget key as UniqueKey above.
        /// </summary>
        public UniqueKey AppUniqueId => DevOrgs.Resources.Widgets.DevOrgDetails;
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
