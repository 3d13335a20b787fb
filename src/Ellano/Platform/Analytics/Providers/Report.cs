/*
 * Holds a full report definition as a mutable set of auto-properties with no logic. It covers
 * identity (string UniqueId, UniqueKey and AppUniqueId beside numeric ids), query and filter text,
 * display and pivot options, and child lists for columns, charts, filters, roles and each viewer
 * kind. Every collection property starts null, since none is initialised here. Related items are
 * often kept twice, as a string and as a list, for example ConnectedApps beside ConnectedAppsList
 * and ConnectedReports beside ConnectedReportsList, and this class does not keep the two forms in
 * step.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers
{
    ///<summary>
    ///This Info Class is used to get From Data
    ///</summary>
    public class Report: BaseProvider
    {
        /// <summary>
        /// This is a string property whose name matches the System.Reflection.Assembly type
        /// imported above. Inside this class the simple name Assembly finds this member first, so
        /// write the full type name when the reflection type is meant.
        /// </summary>
        public String Assembly { get; set; }
        public String ReportName { get; set; }

        public String UniqueId { get; set; }
        public long ReportGroupId { get; set; }
        public int ChartTypeId { get; set; }
        public long ViewerTypeId { get; set; }
        public String DeskTopViewerName { get; set; }
        public String MobileViewerName { get; set; }
        public String ViewerName { get; set; }
        public Boolean Distinct { get; set; }
        public String Interval { get; set; }
        public long InstalledAppId { get; set; }
        /// <summary>
        /// The Enums prefix is needed because the imported Requests namespace also declares a
        /// ReportType class, so the bare name would be ambiguous between the two.
        /// </summary>
        public Enums.ReportType ReportType { get; set; }
        /// <summary>
        /// UniqueKey is a string here, separate from the UniqueKey type from Ellano.Platform.Keys
        /// that DependencyApps holds.
        /// </summary>
        public String UniqueKey { get; set; }
        public List<UniqueKey> DependencyApps { get; set; }
        public String AppUniqueId { get; set; }
        public string GroupName { get; set; }
        public string ParentGroupName { get; set; }
        /// <summary>
        /// The query and static filter text are kept exactly as given; nothing in this class parses
        /// or checks them.
        /// </summary>
        public String ReportQuery { get; set; }
        public String StaticFilter { get; set; }

        public DataList DatList { get; set; }
        public string DateColumn { get; set; }
        public int TopRecords { get; set; }
        public string ToolTip { get; set; }
        public string OnClick { get; set; }
        public string SortColumnName { get; set; }
        /// <summary>
        /// SortColumnName, SortColumns and SortBy are independent strings that nothing here
        /// reconciles.
        /// </summary>
        public string SortColumns { get; set; }
        public string SortBy { get; set; }

        public string ReportGroupName { get; set; }
        public long PaletteId { get; set; }
        public string Parameters { get; set; }
        public string SearchColumns { get; set; }

        /// <summary>
        /// property to get and set whether a report is internal or not(Like Accordian report groups)
        /// </summary>
        public bool IsInternalReport { get; set; }

        public bool IsEnableGlobalDatepicker { get; set; }

        public bool IsPivotTree { get; set; }

        public int PivotTypeId { get; set; }

        /// <summary>
        /// This is hour/minit/second/day/month/year
        /// </summary>
        public string TimeInterval { get; set; }

        /// <summary>
        /// Gets or sets connected apps in report form designer
        /// </summary>
        public string ConnectedApps { get; set; }

        /// <summary>
        /// Property to hold connected apps list to parse the entity with out creating a class.
        /// </summary>
        public List<App> ConnectedAppsList { get; set; }

        /// <summary>
        /// ConnectedReportsList holds whole Report objects, so report definitions can nest inside
        /// one another.
        /// </summary>
        public List<Report> ConnectedReportsList { get; set; }
        public List<SubReport> SubReports { get; set; }

        /// <summary>
        /// reportColumns list for binding reportcolumns to Query Designer
        /// </summary>
        public List<Requests.ReportColumn> ReportColumns { get; set; }

        public List<Requests.Chart> ChartColumns { get; set; }
        public List<Requests.DynamicFilter> DynamicFilters { get; set; }
        public List<Requests.Filter> Filters { get; set; }
        public List<Requests.FilterRole> FilterRoles { get; set; }
        public List<Requests.ReportRoleSetting> ReportRoleSettings { get; set; }
        public List<Requests.ReportRole> ReportRoles { get; set; }
        public List<Requests.ViewerRole> ViewerRoles { get; set; }
        /// <summary>
        /// ConnectedDatalist list Columns list for binding reportcolumns to Query Designer
        /// </summary>
        public List<DataList> ConnectedDatalist { get; set; }
        public string DisplayName { get; set; }
        public bool IsTreeExpand { get; set; }
        public bool IsInternalGroup { get; set; }
        public List<Requests.TemplateView> Templates { get; set; }
        /// <summary>
        /// The Requests prefix matters here: MapView, CardView and CalendarView also exist in this
        /// Providers namespace, and the bare names would bind to those classes instead.
        /// </summary>
        public List<Requests.MapView> Maps { get; set; }
        public List<Requests.CardView> Cards { get; set; }
        public List<Requests.CalendarView> Calendars { get; set; }

        public string PaletteName { get; set; }
        public int ReportIndex { get; set; }
        public int ReportGroupIndex { get; set; }
        public string LegendType { get; set; }
        public bool IsLegend { get; set; }
        public int ColorAppliedTypeId { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public string ConnectedReports { get; set; }
        public List<Requests.ReportGroup> ReportGroups { get; set; }
        public int LegendTitleTypeId { get; set; }
        public string LinkReportUniqueId { get; set; }
        public bool EnablePivotTableConfig { get; set; }
        public bool IsLinkReport { get; set; }
        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsDataLabel { get; set; }
        public bool IsTooltipHeader { get; set; }
        public bool ShowDataListColsOnDynFil { get; set; }
        public bool IsEnableCount { get; set; }
        public int TickLabelLength { get; set; }
    }
}
