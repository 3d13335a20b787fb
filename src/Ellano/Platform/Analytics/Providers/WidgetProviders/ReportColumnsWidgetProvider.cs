/*
 * Registers a list-format, full-width widget titled "ReportColumn" for the Reports app. UniqueId
 * links it to the ReportColumns report key and UniqueKey to the ReportColumns widget key; the
 * report layout and default report design are used, with no settings, images or script.
 */
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Apps.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using WidgetKeys = Ellano.Platform.Themes.Resources.WidgetKeys;
using Reports = Ellano.Platform.Analytics.Resources.Reports;
using Widgets = Ellano.Platform.Analytics.Resources.Widgets;

namespace Ellano.Platform.Analytics.Providers.WidgetProviders
{
    public class ReportColumnsWidgetProvider : IReportWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        public string Assembly => "Ellano.Platform.Analytics.Providers.WidgetProviders.ReportColumnsWidgetProvider,Ellano.Platform.Analytics";

        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        /// <summary>
        /// Reports here is the alias for Ellano.Platform.Analytics.Resources.Reports, so this is
        /// the same key set other providers reach through Resources.Reports.
        /// </summary>
        public UniqueKey UniqueId => Reports.ReportColumns;

        public List<WidgetSetting> WidgetSettings => null;

        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "ReportColumn";

        /// <summary>
        /// Shares its parameter string with every other widget provider in this document.
        /// </summary>
        public string Parameter => "reportid:=:reportid:1";

        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Resources.Apps.Reports };

        public UniqueKey UniqueKey => Resources.Widgets.ReportColumns;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.List;

        public WidgetType WidgetType => WidgetType.Widget;

        public ColumnWidth Width => ColumnWidth.Full;

        public string WidgetLayoutUniqueName => WidgetLayouts.Report;

        public string WidgetDesignName => WidgetKeys.Report_Default;

        public string Js => "";

        /// <summary>
        /// A new empty list per call, so no app configuration is contributed.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigs = new List<AppConfiguration>();

            return appConfigs;
        }
    }
}
