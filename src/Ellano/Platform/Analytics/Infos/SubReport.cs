/*
 * Describes one sub-report, a link from a report to a child report with its filter parameter,
 * click and inline flags and installed app. GetQuery reads the sub-reports table and pulls three
 * display names from left-joined tables: the report column's alias, the installed app's title and
 * the child report's name. The aliases appname and childreportname match the AppName and
 * ChildReportName properties except in case. GetDefaultSort orders rows by ReportId ascending, so
 * the sub-reports of one report come together.
 */
using Ellano.Platform.Data;
using System;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Core;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : SubReports(Info Class)
    ///</summary>
    [Serializable]
    public class SubReport : BaseInfo, IInfo
    {
        ///<summary>
        ///SubReportId
        ///</summary>
        public long SubReportId { get; set; }
        ///<summary>
        ///Filters
        ///</summary>
        public string Filters { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        ///<summary>
        ///ChildReportId
        ///</summary>
        public long ChildReportId { get; set; }
        ///<summary>
        ///LinkSubReport
        ///</summary>
        public bool LinkSubReport { get; set; }
        ///<summary>
        ///ParameterName
        ///</summary>
        public string ParameterName { get; set; }
        ///<summary>
        ///Operator
        ///</summary>
        public string Operator { get; set; }
        ///<summary>
        ///ParameterValue
        ///</summary>
        public string ParameterValue { get; set; }
        /// <summary>
        /// Filled from the child report's reportname through the alias childreportname; its column
        /// is null when no report row matches childreportid.
        /// </summary>
        public string ChildReportName { get; set; }
        /// <summary>
        /// The query does not select ChildReportUniqueId, so it is only filled when set elsewhere.
        /// </summary>
        public string ChildReportUniqueId { get; set; }
        public int SubReportTypeId { get; set; }
        public bool RowClick { get; set; }
        /// <summary>
        /// Read from ellanoanalytics_reportcolumns.aliasname, joined on ReportColumnId, not from
        /// the sub-reports table itself.
        /// </summary>
        public string AliasName { get; set; }
        public long ReportColumnId { get; set; } 
        public string PrimaryKeyColumn { get; set; }
        public long InstalledAppId { get; set; }
        public bool Inline { get; set; }
        /// <summary>
        /// Comes from ellano_installedapps.apptitle, renamed appname in the query and joined on
        /// InstalledAppId.
        /// </summary>
        public string AppName { get; set; }
        public bool IsMultipleInstalledApps { get; set; }

        /// <summary>
        /// Matches the table that GetQuery selects from and uses to qualify its own columns, so a
        /// change here must be made there too.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanoanalytics_subreports";
            }

        }

        /// <summary>
        /// ReportColumnName has no matching property; the alias that exists here is AliasName.
        /// </summary>
        public enum Property
        {
            ReportId,
            SubReportId,
            ReportColumnName,
            ChildReportId
         }

        /// <summary>
        /// Every join is a left outer join, so a sub-report stays in the result even if its column,
        /// app or child report row is gone, with those names left empty.
        /// </summary>
        public override Select GetQuery()
        {
            // Fifteen columns come from the sub-reports table and three from joins, one for each
            // property except ChildReportUniqueId. A new property that should be loaded needs its
            // column added here.
            string[] WithTable = new string[] { "ellanoanalytics_subreports.subreportid",
                                                "ellanoanalytics_subreports.reportid",
                                                "ellanoanalytics_subreports.filters",
                                                "ellanoanalytics_subreports.childreportid",
                                                "ellanoanalytics_subreports.parametername",
                                                "ellanoanalytics_subreports.operator",
                                                "ellanoanalytics_subreports.parametervalue",
                                                "ellanoanalytics_subreports.linksubreport",
                                                "ellanoanalytics_subreports.subreporttypeid",
                                                "ellanoanalytics_subreports.rowclick",
                                                "ellanoanalytics_subreports.primarykeycolumn",
                                                "ellanoanalytics_subreports.inline",
                                                "ellanoanalytics_subreports.reportcolumnid",
                                                "ellanoanalytics_subreports.installedappid",
                                                "ellanoanalytics_subreports.ismultipleinstalledapps",
                                                "ellanoanalytics_reportcolumns.aliasname",
                                                "ellano_installedapps.apptitle as appname",
                                                "ellanoanalytics_reports.reportname as childreportname" };

            // Every column is table-qualified because reportcolumnid and installedappid exist both
            // in the sub-reports table and in the joined tables. Each join keys only on a
            // sub-reports column, so their order does not change the rows.
            return new Select("ellanoanalytics_subreports")
                    .Columns(WithTable)
                    .LeftOuterJoin("ellanoanalytics_reportcolumns", Exp.EqColumns("ellanoanalytics_reportcolumns.reportcolumnid", "ellanoanalytics_subreports.reportcolumnid"))
                    .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellanoanalytics_subreports.installedappid"))
                    .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoanalytics_reports.reportid", "ellanoanalytics_subreports.childreportid"));      
        }
        /// <summary>
        /// The string "ReportId" matches the Property.ReportId member name. Sub-reports sharing a
        /// ReportId get no further order here.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("ReportId", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
