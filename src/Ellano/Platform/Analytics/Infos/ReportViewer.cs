/*
 * Describes one report row for display, combining the report's own settings with fields from its
 * report group, data list and installed app. GetQuery builds that row as a PostgreSQL select from
 * the reports table with three left outer joins, and GetDefaultSort orders such rows by report
 * name. The data-list, group and app fields are present only when the matching join finds a row.
 * Where they are wrapped in COALESCE, a missing row yields a fixed default instead of null.
 * __TableName returns a view name, which differs from the base table the query starts from.
 */
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Core;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : Reports(Info Class)
    ///</summary>
    [Serializable]
    public class ReportViewer : BaseInfo, IInfo
    {
        /// <summary>
        /// Join key to the data list; DataListName, DataListTypeId, DataSourceId and the data-list
        /// flags below come from the row matched on this id.
        /// </summary>
        public long DataListId { get; set; }
        public string DataListName { get; set; }
        /// <summary>
        /// Defaults to 0 through COALESCE when the report has no matching data list; DataSourceId
        /// gets the same default.
        /// </summary>
        public int DataListTypeId { get; set; }
        public int DataSourceId { get; set; }
        /// <summary>
        /// The data-list flags IsWhere, IsCommon, HasIdentityFilter, IsGroupBy and
        /// EnableInsideWhere all default to false when no data list matches.
        /// </summary>
        public bool IsWhere { get; set; }
        public bool IsCommon { get; set; }
        /// <summary>
        /// Unlike the other data-list flags, this one defaults to true, so a report with no data
        /// list still reads as IsAutoData true.
        /// </summary>
        public bool IsAutoData { get; set; }
        public bool HasIdentityFilter { get; set; }
        public string CustomFilters { get; set; }
        /// <summary>
        /// Join key to the report group; GroupName stays null and ReportGroupIndex becomes 0 when
        /// no group matches.
        /// </summary>
        public long ReportGroupId { get; set; }
        public string GroupName { get; set; }
        public int ReportGroupIndex { get; set; }
        public string AppTitle { get; set; }
        /// <summary>
        /// Taken from the installed app and defaults to false when the report has no matching app;
        /// AppPermissionId defaults to 0 the same way.
        /// </summary>
        public bool EnableStage { get; set; }
        /// <summary>
        /// Join key to the installed app that supplies AppTitle, EnableStage and AppPermissionId.
        /// </summary>
        public long InstalledAppId { get; set; }
        public bool IsNotification { get; set; }
        public long AppPermissionId { get; set; }
        public long ReportId { get; set; }
        public string ReportName { get; set; }
        public string DisplayName { get; set; }
        public int ReportTypeId { get; set; }
        public string ReportQuery { get; set; }
        public int ReportIndex { get; set; }
        public string SortColumns { get; set; }
        public bool IsInternalReport { get; set; }
        public int TopRecords { get; set; }
        public string Onclick { get; set; }
        public string StaticFilter { get; set; }
        /// <summary>
        /// Selected as an empty string rather than null when the stored value is null, so callers
        /// can split or compare it without a null check.
        /// </summary>
        public string SearchColumns { get; set; }
        public bool IsEnableCount { get; set; }
        public bool ViewAll { get; set; }
        //for putting link to a report
        public long LinkReportId { get; set; }
        public string UniqueId { get; set; }
        /// <summary>
        /// Taken from the report group and defaults to false when no group matches.
        /// </summary>
        public bool IsInternalGroup { get; set; }
        public string ConnectedApps { get; set; }
        public string ConnectedReports { get; set; }
        public bool IsEnableGlobalDatepicker { get; set; }
        public long ViewerTypeId { get; set; }
        public long ViewerId { get; set; }
        public long DesktopViewerId { get; set; }
        public long MobileViewerId { get; set; }
        public long PivotValue { get; set; }
        public bool IsPivotTree { get; set; }
        public int PivotTypeId { get; set; }
        public bool IsTreeExpand { get; set; }
        public string TimeInterval { get; set; }
        public long PaletteId { get; set; }
        public int ColorAppliedTypeId { get; set; }
        public int ChartTypeId { get; set; }
        public int LegendTitleTypeId { get; set; }
        public bool IsLegend { get; set; }
        public int LegendTypeId { get; set; }
        /// <summary>
        /// These lists are not filled by GetQuery; they stay null unless set elsewhere.
        /// </summary>
        public List<ReportColumn> ReportColumns { get; set; }
        public List<Chart> ChartColumns { get; set; }
        public List<ReportRoleSetting> RoleSettings { get; set; }
        public List<ViewerType> ViewerTypes { get; set; }
        public bool EnablePivotTableConfig { get; set; }
        public bool IsLinkReport { get; set; }
        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsDataLabel { get; set; }
        public bool IsTooltipHeader { get; set; }
        public bool ShowDataListColsOnDynFil { get; set; }
        public bool IsGroupBy { get; set; }
        public bool EnableInsideWhere { get; set; }
        public int TickLabelLength { get; set; }


        /// <summary>
        /// Returns a fixed view name; GetQuery does not read it and builds its own select from the
        /// base reports table instead.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "vw_ellanoanalytics_reportsinfo";
            }

        }

        /// <summary>
        /// Only ReportId is listed, so it is the only field that can be filtered or sorted by name.
        /// </summary>
        public enum Property
        {
            ReportId
        }

        /// <summary>
        /// Every join is a left outer join, so a report with no group, data list or installed app
        /// still returns one row. The COALESCE defaults keep the value fields from being null in
        /// that case.
        /// </summary>
        public override Select GetQuery()
        {
            // Columns are qualified with their table names because the joined tables share key
            // names such as datalistid, reportgroupid and installedappid. Each COALESCE keeps the
            // plain column name through its alias. The ::text, ::bigint and ::boolean suffixes are
            // PostgreSQL casts that make the default match the column type. The entry ending in
            // ::ellanoanalytics_reports casts the whole reports row to its composite type, so it
            // comes back as one column.
            string[] WithTable = new string[] { "ellanoanalytics_reports.reportid",
            "ellanoanalytics_reports.reportname",
            "ellanoanalytics_reports.description",
	        "ellanoanalytics_reports.connectedapps",
            "ellanoanalytics_reports.tenantid",
            "ellanoanalytics_reports.reporttypeid",
            "ellanoanalytics_reports.versionguid",
            "ellanoanalytics_reports.staticfilter",
            "ellanoanalytics_reports.sortcolumns",
            "ellanoanalytics_reports.reportquery",
            "ellanoanalytics_reports.datalistid",
            "ellanoanalytics_reports.charttypeid",
            "ellanodatasources_datalists.datalistname",
            "COALESCE(ellanodatasources_datalists.datalisttypeid, 0) AS datalisttypeid",
            "ellanoanalytics_reports.connectedreports",
	        "ellanodatasources_datalists.querystring",
            "ellanodatasources_datalists.replacequerystring",
            "ellanodatasources_datalists.customfilters",
            "COALESCE(ellanodatasources_datalists.datasourceid, 0) AS datasourceid",
            "COALESCE(ellanodatasources_datalists.iswhere, false) AS iswhere",
            "COALESCE(ellanodatasources_datalists.isgroupby, false) AS isgroupby",
            "COALESCE(ellanodatasources_datalists.enableinsidewhere, false) AS enableinsidewhere",
            "COALESCE(ellanodatasources_datalists.hasidentityfilter, false) AS hasidentityfilter",
            "COALESCE(ellanodatasources_datalists.iscommon,false) AS iscommon",
            "COALESCE(ellanodatasources_datalists.isautodata,true) AS isautodata",
            "ellanodatasources_datalists.parameters",
	        "ellanoanalytics_reports.createddate",
            "ellanoanalytics_reports.createdby",
            "ellanoanalytics_reports.reportgroupid",
            "ellanoanalytics_reports.tooltip",
            "ellanoanalytics_reportgroups.groupname",
            "COALESCE(ellanoanalytics_reportgroups.reportgroupindex,0) as reportgroupindex",
            "COALESCE(ellanoanalytics_reportgroups.isinternalgroup,false) as isinternalgroup",
            "ellanoanalytics_reports.toprecords",
            "ellanoanalytics_reports.stageid",
            "ellanoanalytics_reports.uniqueid",
            "ellanoanalytics_reports.viewerid",
            "ellanoanalytics_reports.mobileviewerid",
            "ellanoanalytics_reports.desktopviewerid",
            "ellanoanalytics_reports.viewertypeid",
            "ellanoanalytics_reports.onclick",
            "ellanoanalytics_reports.installedappid",
            "ellano_installedapps.apptitle",
            "ellanoanalytics_reports.isnotification",
            "ellanoanalytics_reports.pivotvalue",
            "ellanoanalytics_reports.ispivottree",
            "COALESCE(ellanoanalytics_reports.searchcolumns, ''::text) AS searchcolumns",
            "ellanoanalytics_reports.linkreportid",
            "ellanoanalytics_reports.reportindex",
            "ellanoanalytics_reports.isinternalreport",
            "ellanoanalytics_reports.viewall",
            "ellanoanalytics_reports.changeall",
            "ellanoanalytics_reports.displayname",
            "ellanoanalytics_reports.tabletypeid",
            "ellanoanalytics_reports.islegend",
            "ellanoanalytics_reports.legendtypeid",
            "COALESCE(ellano_installedapps.apppermissionid, 0::bigint) AS apppermissionid",
            "COALESCE(ellano_installedapps.enablestage, false::boolean) AS enablestage",
            "ellanoanalytics_reports.*::ellanoanalytics_reports AS ellanoanalytics_reports",
            "ellanoanalytics_reports.reportjson",
            "ellanoanalytics_reports.isenablecount",
            "ellanoanalytics_reports.isenableglobaldatepicker",
            "ellanoanalytics_reports.paletteid",
            "ellanoanalytics_reports.colorappliedtypeid",
            "ellanoanalytics_reports.timeinterval",
            "ellanoanalytics_reports.pivottypeid",
            "ellanoanalytics_reports.versionguid",
            "ellanoanalytics_reports.istreeexpand",
            "ellanoanalytics_reports.statusid",
            "ellanoanalytics_reports.legendtitletypeid",
            "ellanoanalytics_reports.enablepivottableconfig",
            "ellanoanalytics_reports.islinkreport",
            "ellanoanalytics_reports.js", 
            "ellanoanalytics_reports.pindynamicfilters", 
            "ellanoanalytics_reports.isdatalabel", 
            "ellanoanalytics_reports.istooltipheader",
            "ellanoanalytics_reports.showdatalistcolsondynfil",
            "ellanoanalytics_reports.ticklabellength"};

            // The select starts from the base reports table, while __TableName names the view.
            return new Select("ellanoanalytics_reports")
                .Columns(WithTable)
                .LeftOuterJoin("ellanoanalytics_reportgroups", Exp.EqColumns("ellanoanalytics_reportgroups.reportgroupid", "ellanoanalytics_reports.reportgroupid"))
                .LeftOuterJoin("ellanodatasources_datalists", Exp.EqColumns("ellanodatasources_datalists.datalistid", "ellanoanalytics_reports.datalistid"))
                .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellanoanalytics_reports.installedappid"));
        }
        /// <summary>
        /// With no other order given, rows come back ascending by ReportName, so "Alpha" is listed
        /// before "Beta".
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("ReportName", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
