/*
 * Holds analytics report data: report definitions, their columns, groups, per-category viewer
 * listings and response wrappers. Each type deriving from BaseInfo and IInfo pairs settable
 * properties with a GetQuery that builds a Select through the Ellano.Data.Sql builder, a
 * GetDefaultSort giving an ordering, and a __TableName string. The query column aliases match the
 * property names apart from case, and the SQL uses PostgreSQL syntax such as :: casts, btrim and
 * whole-row casts. ReportHeaders, ReportResponse, ReportColumnName and ReportDetail_delete are
 * plain holders with no query of their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Infos
{
    /// <summary>
    /// A report definition. GetQuery reads it from the reports table together with its data list,
    /// report group and installed app.
    /// </summary>
    [Serializable]
    public class Report : BaseInfo, IInfo
    {
        public Report()
        {
        }

        /// <summary>
        /// This enum names properties for the data layer, but it does not mirror this class.
        /// SystemName, UserId, TableRowVersionId, ReportProviderId, WidgetId and StatusId have no
        /// property here, and most properties have no entry here.
        /// </summary>
        public enum Property
        {
            ReportId,
            ReportName,
            SystemName,
            ReportIndex,
            UserId,
            TableRowVersionId,
            ReportGroupId,
            ReportTypeId,
            TenantId,
            ViewAll,
            ChangeAll,
            ReportProviderId,
            WidgetId,
            UniqueId,
            GroupName,
            DataListId,
            ViewerId,
            MobileViewerId,
            DeskTopViewerId,
            ConnectedReports,
            StatusId,
            IsInternalReport
        }

        public long ReportId { get; set; }
        public string ReportName { get; set; }
        public string DisplayName { get; set; }
        public string ConnectedApps { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public int ReportTypeId { get; set; }
        public long ReportGroupId { get; set; }
        /// <summary>
        /// DataListTypeId and DataSourceId come from the joined data list and are coalesced to 0
        /// when the report has no data list, so they never receive NULL from GetQuery.
        /// </summary>
        public int DataListTypeId { get; set; }
        public int DataSourceId { get; set; }
        public long DataListId { get; set; }
        public string DataListName { get; set; }
        /// <summary>
        /// QueryString and ReplaceQueryString are read from the data list row, not from the report
        /// row. Reports that share a data list therefore share these strings.
        /// </summary>
        public string QueryString { get; set; }
        public string ReplaceQueryString { get; set; }

        /// <summary>
        /// It is used to determine whether query statement ended with '*'
        /// or ended with where clause.
        /// </summary>
        public bool IsWhere { get; set; }
        /// <summary>
        /// Unlike QueryString, ReportQuery is read from the report row itself.
        /// </summary>
        public string ReportQuery { get; set; }
        public string SortColumns { get; set; }
        public bool IsInternalReport { get; set; }
        public string Parameters { get; set; }
        public int ChartTypeId { get; set; }
        public int TopRecords { get; set; }
        public string Onclick { get; set; }
        public string StaticFilter { get; set; }
        /// <summary>
        /// UniqueId is selected from the reports table as stored. Nothing in this file generates
        /// it.
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// AppTitle, AppPermissionId and EnableStage come from the installed app join.
        /// AppPermissionId falls back to 0 and EnableStage to false when InstalledAppId matches no
        /// app.
        /// </summary>
        public string AppTitle { get; set; }
        public bool EnableStage { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsNotification { get; set; }
        public long PivotValue { get; set; }
        public bool IsPivotTree { get; set; }
        /// <summary>
        /// In GetQuery, SearchColumns is coalesced to an empty text value, so a stored NULL reaches
        /// this property as "" instead of null.
        /// </summary>
        public string SearchColumns { get; set; }
        public long ViewerTypeId { get; set; }
        public long ViewerId { get; set; }
        public int TableTypeId { get; set; }
        public bool IsLegend { get; set; }
        public int LegendTypeId { get; set; }
        public long AppPermissionId { get; set; }
        public string ReportJson { get; set; }
        public bool IsEnableCount { get; set; }
        public bool HasIdentityFilter { get; set; }

        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        /// <summary>
        /// No column in GetQuery supplies these collection properties (ReportColumns, ChartColumns,
        /// appDependents, RoleSettings, ViewerTypes, and Filters and DefaultFilter below). They
        /// stay null on a new instance until other code assigns them.
        /// </summary>
        public List<ReportColumn> ReportColumns { get; set; }
        public List<Chart> ChartColumns { get; set; }
        public List<AppDependent> appDependents { get; set; }
        public List<ReportRoleSetting> RoleSettings { get; set; }
        public List<ViewerType> ViewerTypes { get; set; }
        public long DesktopViewerId { get; set; }
        public long MobileViewerId { get; set; }
        public bool IsEnableGlobalDatepicker { get; set; }
        public long PaletteId { get; set; }
        public int ColorAppliedTypeId { get; set; }
        public int PivotTypeId { get; set; }
        public string TimeInterval { get; set; }
        public long LinkReportId { get; set; }
        public bool IsCommon { get; set; }
        public bool IsTreeExpand { get; set; }
        /// <summary>
        /// IsInternalGroup and ReportGroupIndex come from the left-joined report group and are
        /// coalesced to false and 0, so a report without a group still loads with these defaults.
        /// </summary>
        public bool IsInternalGroup { get; set; }
        public int ReportIndex { get; set; }
        public int ReportGroupIndex { get; set; }
        /// <summary>
        /// CustomFilters is read from the data list, while StaticFilter above is read from the
        /// report.
        /// </summary>
        public string CustomFilters { get; set; }
        public string ConnectedReports { get; set; }
        public int LegendTitleTypeId { get; set; }
        public bool EnablePivotTableConfig { get; set; }
        public bool IsLinkReport { get; set; }
        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsDataLabel { get; set; }
        /// <summary>
        /// System.ComponentModel.DefaultValue only records metadata and does not set the property.
        /// A newly constructed Report therefore has IsTooltipHeader false, unlike IsAutoData, which
        /// has a real initializer.
        /// </summary>
        [DefaultValue(true)]
        public bool IsTooltipHeader { get; set; }
        public bool ShowDataListColsOnDynFil { get; set; }
        /// <summary>
        /// IsGroupBy, EnableInsideWhere, HasIdentityFilter and IsCommon all come from the data list
        /// row and are coalesced to false when no data list is joined.
        /// </summary>
        public bool IsGroupBy { get; set; }
        public bool EnableInsideWhere { get; set; }
        public int TickLabelLength { get; set; }
        public string VersionNo { get; set; }
        public List<Filter> Filters { get; set; }
        public DefaultFilter DefaultFilter { get; set; }
        /// <summary>
        /// The initializer and the query agree here: GetQuery coalesces isautodata to true, so both
        /// a new object and a report without a data list end up with true.
        /// </summary>
        public bool IsAutoData { get; set; } = true;

        /// <summary>
        /// This names a view, whereas GetQuery builds its own SELECT over base tables.
        /// </summary>
        public string __TableName => "vw_ellanoanalytics_reportsinfo";

        /// <summary>
        /// The base table is the reports table, and every join is a LEFT OUTER JOIN, so each report
        /// row appears once even when its group, data list or installed app is missing. Columns
        /// from a missing side come back NULL, and the COALESCE wrappers turn the ones that feed
        /// non-nullable properties into 0 or false. For example, a report whose datalistid matches
        /// no data list yields datasourceid 0, iswhere false and isautodata true, while
        /// datalistname, querystring and parameters are NULL.
        /// </summary>
        public override Select GetQuery()
        {
            // Besides the named columns, the whole report row is also returned as one composite
            // value aliased ellanoanalytics_reports through the .*:: cast. Columns such as
            // tenantid, createdby, tooltip, stageid and versionguid are selected even though this
            // class has no property with those names.
            return new Select("ellanoanalytics_reports")
                .Columns(
                    "ellanoanalytics_reports.reportid",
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
                    "COALESCE(ellanoanalytics_reports.reportgroupid,0) as reportgroupid",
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
                    "ellanoanalytics_reports.ticklabellength",
                    "ellanoanalytics_reports.versionno"
                )
                .LeftOuterJoin(
                    "ellanoanalytics_reportgroups",
                    Exp.EqColumns("ellanoanalytics_reportgroups.reportgroupid", "ellanoanalytics_reports.reportgroupid")
                )
                .LeftOuterJoin(
                    "ellanodatasources_datalists",
                    Exp.EqColumns("ellanodatasources_datalists.datalistid", "ellanoanalytics_reports.datalistid")
                )
                .LeftOuterJoin(
                    "ellano_installedapps",
                    Exp.EqColumns("ellano_installedapps.installedappid", "ellanoanalytics_reports.installedappid")
                );
        }

        /// <summary>
        /// Orders reports by createddate, oldest first. GetQuery selects this column, but Report
        /// exposes no property for it.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("createddate", Ellano.Data.Enums.SortOrder.Ascending));
            return sort;
        }
    }

    /// <summary>
    /// One row per report category and indexed report, with at most one viewer per row. It pairs
    /// each category with the reports indexed under it and with the template, calendar, map or card
    /// viewers defined for those reports.
    /// </summary>
    [Serializable]
    public class ReportCategory : BaseInfo, IInfo
    {
        public ReportCategory()
        {
        }

        /// <summary>
        /// Only two of the identifiers are listed here, so other properties such as ViewerId or
        /// Index have no Property entry.
        /// </summary>
        public enum Property
        {
            ReportId,
            ReportCategoryId,
        }

        public long ReportId { get; set; }
        public long ReportCategoryId { get; set; }
        public string ReportName { get; set; }
        public string ReportCategoryName { get; set; }

        public string Description { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// ViewerId, ViewerName, DisplayName, ViewerType, ViewerTypeId, DisplayModeTypeId and
        /// IsCardMode all come from the viewertypes derived table built in GetQuery.
        /// ReportDisplayName is taken from the report row's displayname.
        /// </summary>
        public long ViewerId { get; set; }
        public string ViewerName { get; set; }
        public string DisplayName { get; set; }
        public string ViewerType { get; set; }
        public int ViewerTypeId { get; set; }
        public int DisplayModeTypeId { get; set; }
        public string ReportDisplayName { get; set; }
        public bool IsCardMode { get; set; }
        public string __TableName => "";

        /// <summary>
        /// Each of the four viewer tables is projected onto the same eight columns so they can be
        /// combined with Union. Viewer names are trimmed with btrim, and the kind is tagged with a
        /// fixed pair: template is 2, calendar 3, map 4 and card 5. Only template rows carry a real
        /// card-mode flag from enablecardmode, and the other three kinds always report false.
        /// </summary>
        public override Select GetQuery()
        {
            var viewertypes = new Select("ellanoanalytics_templateview")
                .Columns(
                    "ellanoanalytics_templateview.templateviewid AS viewerid",
                    "btrim(ellanoanalytics_templateview.templatename::text) AS viewername",
                    "btrim(ellanoanalytics_templateview.displayname::text) AS displayname",
                    "ellanoanalytics_templateview.reportid",
                    "ellanoanalytics_templateview.displaymodetypeid",
                    "'template'::text AS viewertype",
                    "2 AS viewertypeid",
                    "ellanoanalytics_templateview.enablecardmode as iscardmode")

                .Union(new Select("ellanoanalytics_calendarview")
                        .Columns(
                            "ellanoanalytics_calendarview.calendarviewid AS viewerid",
                            "btrim(ellanoanalytics_calendarview.calendarname::text) AS viewername",
                            "btrim(ellanoanalytics_calendarview.displayname::text) AS displayname",
                            "ellanoanalytics_calendarview.reportid",
                            "ellanoanalytics_calendarview.displaymodetypeid",
                            "'calendar'::text AS viewertype",
                            "3 AS viewertypeid",
                            "false as iscardmode"
                        )
                )
                .Union(new Select("ellanoanalytics_mapview")
                        .Columns(
                            "ellanoanalytics_mapview.mapviewid AS viewerid",
                            "btrim(ellanoanalytics_mapview.mapname::text) AS viewername",
                            "btrim(ellanoanalytics_mapview.displayname::text) AS displayname",
                            "ellanoanalytics_mapview.reportid",
                            "ellanoanalytics_mapview.displaymodetypeid",
                            "'map'::text AS viewertype",
                            "4 AS viewertypeid",
                            "false as iscardmode"
                        )
                )
                .Union(new Select("ellanoanalytics_cardview")
                        .Columns(
                            "ellanoanalytics_cardview.cardviewid AS viewerid",
                            "btrim(ellanoanalytics_cardview.cardname::text) AS viewername",
                            "btrim(ellanoanalytics_cardview.displayname::text) AS displayname",
                            "ellanoanalytics_cardview.reportid",
                            "ellanoanalytics_cardview.displaymodetypeid",
                            "'card'::text AS viewertype",
                            "5 AS viewertypeid",
                            "false as iscardmode"
                            )
                );


            // The string form of the union is placed in the FROM clause as a parenthesised
            // subquery aliased viewertypes. It is then chained through three RIGHT OUTER JOINs:
            // reports, then report indexes, then report categories. Every category row is kept. A
            // category with no indexed reports still yields one row, with NULL reportid, index and
            // reportname and with the viewer fields coalesced to 0 or false. A report with no
            // viewers yields viewerid 0 and viewertypeid 0. A report that has no entry in the
            // indexes table does not appear, because the index join drops it.
            return new Select($" ({viewertypes}) viewertypes")
                .Columns(
                    "coalesce(viewertypes.viewerid,0) as viewerid",
                    "viewertypes.viewername",
                    "viewertypes.displayname",
                    "viewertypes.viewertype",
                    "coalesce(viewertypes.viewertypeid,0) as viewertypeid",
                    "coalesce(viewertypes.iscardmode,false) as iscardmode",
                    "coalesce(viewertypes.displaymodetypeid,0) as displaymodetypeid",
                    "ellanoanalytics_reportcategories.reportcategoryid",
                    "ellanoanalytics_reportcategories.reportcategoryname",
                    "ellanoanalytics_reportindexes.reportid",
                    "ellanoanalytics_reportindexes.index",
                    "ellanoanalytics_reports.reportname",
                    "ellanoanalytics_reports.displayname as reportdisplayname"
                ).RightOuterJoin(
                    "ellanoanalytics_reports",
                    Exp.EqColumns("viewertypes.reportid", "ellanoanalytics_reports.reportid")
                )
                .RightOuterJoin(
                    "ellanoanalytics_reportindexes",
                    Exp.EqColumns("ellanoanalytics_reports.reportid", "ellanoanalytics_reportindexes.reportid")
                )
                .RightOuterJoin(
                    "ellanoanalytics_reportcategories",
                    Exp.EqColumns("ellanoanalytics_reportcategories.reportcategoryid", "ellanoanalytics_reportindexes.reportcategoryid")
                );
        }

        /// <summary>
        /// Lists categories by ReportCategoryId, highest first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("ReportCategoryId", Ellano.Data.Enums.SortOrder.Descending));
            return sort;
        }
    }

    /// <summary>
    /// A single column setting of a report. It covers display, grouping, sorting, aggregation and
    /// pivot flags, and GetQuery enriches it with the data list column name and the form data type
    /// identifier.
    /// </summary>
    [Serializable]
    public class ReportColumn : BaseInfo, IInfo
    {
        public ReportColumn()
        {
        }

        /// <summary>
        /// As with Report, this enum covers only part of the class; it has no entries for
        /// ColumnIndex, Width or the pivot flags, for example.
        /// </summary>
        public enum Property
        {
            ReportId,
            ReportColumnId,
            ReportColumnName,
            AliasName,
            DisplayText,
            DataType,
            GroupBy,
            IsFilterable,
            ColumnValue,
            Isvisible,
            IsContactColumn,
            IsDownload,
            IsPrimaryKey
        }

        public long ReportColumnId { get; set; }
        public long ReportId { get; set; }
        public string ReportColumnName { get; set; }
        public string AliasName { get; set; }
        /// <summary>
        /// DisplayText is a column heading stored per report column. AliasName and DlColumnName are
        /// separate stored values, also read unchanged from the report column row.
        /// </summary>
        public string DisplayText { get; set; }
        public int ColumnIndex { get; set; }
        /// <summary>
        /// Despite its name, ColumnValue is the key GetQuery joins against the data list column's
        /// datalistcolumnid. It therefore holds a data list column id, and that is what fills
        /// DataListColumnName and ColumnName.
        /// </summary>
        public long ColumnValue { get; set; }
        public int Width { get; set; }
        public string WidthUnit { get; set; }
        public string ColumnFormat { get; set; }
        public bool GroupBy { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsContactColumn { get; set; }
        /// <summary>
        /// GetQuery coalesces each pivot flag, PivotValue, PivotDateType, GroupByCategory and
        /// IsTenureApplied to false or 0, so rows with NULLs in these columns still map to the
        /// non-nullable properties.
        /// </summary>
        public bool IsPivotColumn { get; set; }
        public bool IsPivotAggrColumn { get; set; }
        public bool IsPivotRow { get; set; }
        /// <summary>
        /// No column in GetQuery supplies IsPivotRowSelected, ReportName, OnClick, InstalledAppId
        /// or DistinctOn. Loading through that query leaves them at their defaults until other code
        /// sets them.
        /// </summary>
        public bool IsPivotRowSelected { get; set; }
        public bool IsPivotChildColumn { get; set; }
        public bool IsPivotParentColumn { get; set; }
        public long PivotValue { get; set; }
        public int PivotDateType { get; set; }
        public bool IsTenureApplied { get; set; }
        public int GroupIndex { get; set; }
        public int AggrFuncId { get; set; }
        public string SortType { get; set; }
        public int SortIndex { get; set; }
        public bool Isvisible { get; set; }
        public bool IsFilterable { get; set; }
        /// <summary>
        /// RoleId is a string read unchanged from the report column row, unlike the numeric ids
        /// elsewhere in this file.
        /// </summary>
        public string RoleId { get; set; }
        public string ReportName { get; set; }
        public long DependencyColumnId { get; set; }
        /// <summary>
        /// DataType is the join key into the form data types table, and that join supplies
        /// DataTypeUniqueId below. If no data type matches, DataTypeUniqueId comes back NULL while
        /// DataType keeps its stored number.
        /// </summary>
        public int DataType { get; set; }
        public bool GroupByCategory { get; set; }
        public string TimeInterval { get; set; }
        public string OnClick { get; set; }
        public long InstalledAppId { get; set; }
        public string DataTypeUniqueId { get; set; }
        public string DlColumnName { get; set; }
        /// <summary>
        /// DataListColumnName and ColumnName are both filled from the same joined columnname, so
        /// they always hold the same value when loaded through GetQuery.
        /// </summary>
        public string DataListColumnName { get; set; }
        public string ColumnName { get; set; }
        public bool IsDistinct { get; set; }
        public bool DistinctOn { get; set; }
        public bool IsPivotTableCol { get; set; }
        public bool IsDownload { get; set; }
        public int TableAggrTypeId { get; set; }
        public bool IsNumFormatting { get; set; }
        public bool IsRowTotal { get; set; }
        public bool IsImageUrl { get; set; }
        public int PivotTableAggrTypeId { get; set; }
        /// <summary>
        /// This names a view, while GetQuery assembles its own SELECT from the report columns table
        /// and two lookups.
        /// </summary>
        public string __TableName => "vw_ellanoanalytics_reportcolumnsinfo";

        /// <summary>
        /// Both joins are LEFT OUTER JOINs, so a report column still loads when its ColumnValue or
        /// DataType matches nothing. In that case only the joined columnname and datatypeuniqueid
        /// come back NULL. The query also selects datalistid, tenantid, createddate, createdby and
        /// versionguid, which have no property on this class.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoanalytics_reportcolumns")
                .Columns(
                        "ellanoanalytics_reportcolumns.reportcolumnid",
                        "ellanoanalytics_reportcolumns.reportcolumnname",
                        "ellanoanalytics_reportcolumns.aliasname",
                        "ellanoanalytics_reportcolumns.displaytext",
                        "ellanoanalytics_reportcolumns.dlcolumnname",
                        "ellanoanalytics_reportcolumns.columnindex",
                        "ellanoanalytics_reportcolumns.reportid",
                        "ellanoanalytics_reportcolumns.isprimarykey",
                        "ellanoanalytics_reportcolumns.iscontactcolumn",
                        "ellanoanalytics_reportcolumns.width",
                        "ellanoanalytics_reportcolumns.widthunit",
                        "ellanoanalytics_reportcolumns.columnformat",
                        "ellanoanalytics_reportcolumns.groupby",
                        "ellanoanalytics_reportcolumns.groupindex",
                        "ellanoanalytics_reportcolumns.aggrfuncid",
                        "ellanoanalytics_reportcolumns.isvisible",
                        "ellanoanalytics_reportcolumns.sortindex",
                        "ellanoanalytics_reportcolumns.sorttype",
                        "ellanoanalytics_reportcolumns.isfilterable",
                        "ellanoanalytics_reportcolumns.datatype",
                        "ellanoanalytics_reportcolumns.datalistid",
                        "ellanoanalytics_reportcolumns.columnvalue",
                        "ellanoanalytics_reportcolumns.createddate",
                        "ellanoanalytics_reportcolumns.createdby",
                        "ellanoanalytics_reportcolumns.tenantid",
                        "ellanoanalytics_reportcolumns.roleid",
                        "ellanoanalytics_reportcolumns.dependencycolumnid",
                        "ellanoanalytics_reportcolumns.isdistinct",
                        "COALESCE(ellanoanalytics_reportcolumns.ispivotcolumn, false) AS ispivotcolumn",
                        "COALESCE(ellanoanalytics_reportcolumns.ispivotrow, false) AS ispivotrow",
                        "COALESCE(ellanoanalytics_reportcolumns.ispivotchildcolumn, false) AS ispivotchildcolumn",
                        "COALESCE(ellanoanalytics_reportcolumns.ispivotparentcolumn, false) AS ispivotparentcolumn",
                        "COALESCE(ellanoanalytics_reportcolumns.ispivotaggrcolumn, false) AS ispivotaggrcolumn",
                        "COALESCE(ellanoanalytics_reportcolumns.pivotvalue, 0::bigint) AS pivotvalue",
                        "COALESCE(ellanoanalytics_reportcolumns.pivotdatetype, 0) AS pivotdatetype",
                        "COALESCE(ellanoanalytics_reportcolumns.groupbycategory, false) AS groupbycategory",
                        "COALESCE(ellanoanalytics_reportcolumns.istenureapplied, false) AS istenureapplied",
                        "ellanoanalytics_reportcolumns.timeinterval",
                        "ellanodatasources_datalistcolumns.columnname AS datalistcolumnname",
                        "ellanodatasources_datalistcolumns.columnname",
                        "ellanoforms_datatypes.datatypeuniqueid",
                        "ellanoanalytics_reportcolumns.versionguid",
                        "ellanoanalytics_reportcolumns.ispivottablecol",
                        "ellanoanalytics_reportcolumns.isdownload",
                        "ellanoanalytics_reportcolumns.tableaggrtypeid",
                        "ellanoanalytics_reportcolumns.isnumformatting",
                        "ellanoanalytics_reportcolumns.isrowtotal",
                        "ellanoanalytics_reportcolumns.isimageurl",
                        "ellanoanalytics_reportcolumns.pivottableaggrtypeid"

                ).LeftOuterJoin(
                    "ellanodatasources_datalistcolumns",
                    Exp.EqColumns("ellanodatasources_datalistcolumns.datalistcolumnid", "ellanoanalytics_reportcolumns.columnvalue")
                ).LeftOuterJoin(
                    "ellanoforms_datatypes",
                    Exp.EqColumns("ellanoforms_datatypes.datatypeid", "ellanoanalytics_reportcolumns.datatype")
                );
        }

        /// <summary>
        /// Columns come back in ColumnIndex order, with the direction left to the Sort
        /// constructor's default.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("ColumnIndex"));
            return sort;
        }
    }

    /// <summary>
    /// A lightweight holder with no query or base class. Its ColumnValue is a string here, whereas
    /// ReportColumn.ColumnValue is a long id.
    /// </summary>
    public class ReportColumnName
    {
        public string ColumnName { get; set; }
        public long ColumnId { get; set; }
        public string ColumnValue { get; set; }
        public string GroupName { get; set; }
        public long ReportId { get; set; }

    }
    /// <summary>
    /// A named report group. The query returns every column of the groups table as is, with no
    /// joins and no COALESCE, so values like ParentGroupName or RecursiveParentName are filled only
    /// if that table or other code supplies them.
    /// </summary>
    public class ReportGroup : BaseInfo, IInfo
    {
        public ReportGroup()
        {
        }

        public enum Property
        {
            ReportGroupId,
            GroupName,
            ParentGroupId
        }

        public long ReportGroupId { get; set; }

        public string GroupName { get; set; }

        public bool IsInternalGroup { get; set; }

        public int ReportGroupIndex { get; set; }

        public long ParentGroupId { get; set; }

        public string ParentGroupName { get; set; }
        public string DisplayName { get; set; }
        public string RecursiveParentName { get; set; }

        /// <summary>
        /// EnableFolder, like IsInternalGroup and ReportGroupIndex, is a plain flag or number with
        /// no defaulting logic in this class.
        /// </summary>
        public bool EnableFolder { get; set; }

        /// <summary>
        /// Here the table name and the query's source table are the same, unlike Report and
        /// ReportColumn, which name a view but query base tables.
        /// </summary>
        public string __TableName => "ellanoanalytics_reportgroups";

        /// <summary>
        /// AllColumns selects the full row, so adding a column to the groups table changes what
        /// this query returns without any change here.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoanalytics_reportgroups").AllColumns();
        }

        /// <summary>
        /// Groups are listed alphabetically by GroupName, using the Sort constructor's default
        /// direction.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("GroupName"));
            return sort;
        }
    }

    #region Report classes

    /// <summary>
    /// The property names are lower-case as they stand, so serializers that use member names emit
    /// title and field.
    /// </summary>
    [Serializable]
    public class ReportHeaders
    {
        public string title { get; set; }
        public string field { get; set; }
    }

    /// <summary>
    /// Bundles a report definition with its result data, either as a SelectResponse of Json rows,
    /// as a DataTable, or both. Nothing here enforces which one is filled.
    /// </summary>
    [Serializable]
    public class ReportResponse
    {
        public Report ReportInfo { get; set; }
        public SelectResponse<Json> ReportJsonData { get; set; }
        public DataTable ReportDataTable { get; set; }
    }

    /// <summary>
    /// A standalone report shape. It does not derive from BaseInfo, has no query and no default
    /// sort, so it must be populated by other code.
    /// </summary>
    [Serializable]
    public class ReportDetail_delete
    {
        /// <summary>
        /// Its enum repeats the Report.Property names exactly, including entries such as
        /// SystemName, UserId and WidgetId that have no property in this class either.
        /// </summary>
        public enum Property
        {
            ReportId,
            ReportName,
            SystemName,
            ReportIndex,
            UserId,
            TableRowVersionId,
            ReportGroupId,
            ReportTypeId,
            TenantId,
            ViewAll,
            ChangeAll,
            ReportProviderId,
            WidgetId,
            UniqueId,
            GroupName,
            DataListId,
            ViewerId,
            MobileViewerId,
            DeskTopViewerId,
            ConnectedReports,
            StatusId,
            IsInternalReport
        }

        public long ReportId { get; set; }
        public int ReportTypeId { get; set; }
        public string ReportName { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public int DataSourceId { get; set; }
        public string Onclick { get; set; }
        public string UniqueId { get; set; }
        public string AppTitle { get; set; }
        public int PivotTypeId { get; set; }
        public long InstalledAppId { get; set; }
        public bool EnablePivotTableConfig { get; set; }
        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsDataLabel { get; set; }
        public int TickLabelLength { get; set; }
        /// <summary>
        /// IsAutoData starts true here as well. IsTooltipHeader has neither an initializer nor a
        /// DefaultValue attribute, so it starts false.
        /// </summary>
        public bool IsAutoData { get; set; } = true;
        public bool IsInternalReport { get; set; }
        public bool IsEnableCount { get; set; }
        public long DesktopViewerId { get; set; }
        public long MobileViewerId { get; set; }
        public int DataListTypeId { get; set; }
        public long DataListId { get; set; }
        public string DataListName { get; set; }
        public string SortColumns { get; set; }
        public bool IsEnableGlobalDatepicker { get; set; }
        public bool IsTooltipHeader { get; set; }
        public bool IsGroupBy { get; set; }
        public bool EnableInsideWhere { get; set; }
        public long PaletteId { get; set; }
        public int ColorAppliedTypeId { get; set; }
        public string TimeInterval { get; set; }
        public long LinkReportId { get; set; }
        public bool IsCommon { get; set; }
        public bool IsTreeExpand { get; set; }
        public bool IsInternalGroup { get; set; }
        public bool HasIdentityFilter { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        /// <summary>
        /// isFavorite has no counterpart on Report, and its lower-case first letter is kept as it
        /// stands.
        /// </summary>
        public bool isFavorite { get; set; }
        public string ConnectedApps { get; set; }
        public long ReportGroupId { get; set; }
        public string Parameters { get; set; }
        public int ChartTypeId { get; set; }
        public int TopRecords { get; set; }
        public string StaticFilter { get; set; }
        public bool EnableStage { get; set; }
        public bool IsNotification { get; set; }
        public long PivotValue { get; set; }
        public bool IsPivotTree { get; set; }
        public string SearchColumns { get; set; }
        public long ViewerTypeId { get; set; }
        public long ViewerId { get; set; }
        public int TableTypeId { get; set; }
        public bool IsLegend { get; set; }
        public int LegendTypeId { get; set; }
        public long AppPermissionId { get; set; }
        public string ReportJson { get; set; }
        /// <summary>
        /// ReportColumns is typed IEnumerable here rather than List as on Report, so callers cannot
        /// add to it through this property. Filters are exposed as ReportFilters instead of
        /// Filters, and there is no DefaultFilter.
        /// </summary>
        public IEnumerable<ReportColumn> ReportColumns { get; set; }
        public List<Chart> ChartColumns { get; set; }
        public List<ViewerType> ViewerTypes { get; set; }
        public List<Filter> ReportFilters { get; set; }
    }
    #endregion
}
