/*
 * Describes the detail widget for a single report: unlike the list widgets, it derives from
 * BaseWidgetProvider and overrides its members, and it uses the details layout with a two-column
 * design. DetailWidgetProperties supplies the labelled fields the widget shows, each value a
 * {{placeholder}} and each index taken from ReportDetailIndex. It belongs to the Reports app,
 * reads the ReportDetail report and carries the same reportid parameter string as the other report
 * widgets.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Apps.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using ColumnWidth = Ellano.Platform.Themes.Enums.ColumnWidth;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using WidgetKeys = Ellano.Platform.Themes.Resources.WidgetKeys;
using Reports = Ellano.Platform.Analytics.Resources.Reports;
using Widgets = Ellano.Platform.Analytics.Resources.Widgets;

namespace Ellano.Platform.Analytics.Providers.WidgetProviders
{
    public class ReportBuilderDetailWidgetProvider : BaseWidgetProvider, IAppConfiguration, IDetailWidgetProvider
    {
        public override string Assembly => "Ellano.Platform.Analytics.Providers.WidgetProviders.ReportBuilderDetailWidgetProvider,Ellano.Platform.Analytics";

        public override string Description => "";

        public override string Icon => null;

        public override string FilePath => "";

        public override string IconName => "";

        public override bool IsMandatory => false;

        public override string Title => "ReportBuilder Details";

        public override UniqueKey ReportUniqueId => Reports.ReportDetail;

        public override string Parameter => "reportid:=:reportid:1";

        public override string LinkUrl => "";

        public override List<UniqueKey> AppProviders => new List<UniqueKey>() { Resources.Apps.Reports };

        public override UniqueKey UniqueKey => Resources.Widgets.ReportDetail;

        public override string IsFilterable => null;

        public override WidgetFormat WidgetFormat => WidgetFormat.List;

        public override WidgetType WidgetType => WidgetType.Widget;

        public override ColumnWidth Width => ColumnWidth.Full;

        /// <summary>
        /// Details layout and Details_DoubleColumn design, where the other widgets in this area use
        /// the report layout and default report design.
        /// </summary>
        public override string WidgetLayoutUniqueName => WidgetLayouts.Details;

        public override string WidgetDesignName => WidgetKeys.Details_DoubleColumn;

        public override string Js => "";

        /// <summary>
        /// Holds the same key as UniqueKey, Resources.Widgets.ReportDetail.
        /// </summary>
        public UniqueKey AppUniqueId => Resources.Widgets.ReportDetail;

        /// <summary>
        /// Returns a fresh empty list, so no app configuration entries are added.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigs = new List<AppConfiguration>();

            return appConfigs;
        }

        /// <summary>
        /// Builds a new list of eight properties on every call. Each PropertyIndex is the
        /// ReportDetailIndex member cast to long, so renumbering that enum changes every index
        /// here. Labels differ from placeholder names, e.g. "No Of Records" reads {{toprecords}}
        /// and "Installed App" reads {{apptitle}}, so trace a field by its placeholder; HyperLink
        /// is null on all eight.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            var properties = new List<DetailWidgetProperty>
            {
                new DetailWidgetProperty{Label = "OnClick" ,Value = "{{onclick}}",PropertyIndex = (long)ReportDetailIndex.OnClick, HyperLink = null },
                new DetailWidgetProperty{Label = "Dynamic Parameters" ,Value = "{{parameters}}",PropertyIndex = (long)ReportDetailIndex.DynamicParameters, HyperLink = null },
                new DetailWidgetProperty{Label = "Installed App" ,Value = "{{apptitle}}",PropertyIndex = (long)ReportDetailIndex.InstalledApp, HyperLink = null },
                new DetailWidgetProperty{Label = "Search Columns" ,Value = "{{searchcolumns}}",PropertyIndex = (long)ReportDetailIndex.SearchColumns, HyperLink = null },
                new DetailWidgetProperty{Label = "IsNotification" ,Value = "{{isnotification}}",PropertyIndex = (long)ReportDetailIndex.IsNotification, HyperLink = null },
                new DetailWidgetProperty{Label = "IsInternal Report" ,Value = "{{isinternalreport}}",PropertyIndex = (long)ReportDetailIndex.IsInternalReport, HyperLink = null },
                new DetailWidgetProperty{Label = "Static Filter" ,Value = "{{staticfilter}}",PropertyIndex = (long)ReportDetailIndex.StaticFilter, HyperLink = null},
                new DetailWidgetProperty{Label = "No Of Records" ,Value = "{{toprecords}}",PropertyIndex = (long)ReportDetailIndex.NoOfRecords, HyperLink = null},
            };
            return properties;
        }
    }
}
