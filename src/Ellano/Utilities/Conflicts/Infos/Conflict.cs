/*
 * Read model for a check: GetQuery selects from ellanoutilities_conflicts and joins its report,
 * its series and the two reports named by countreportid and datareportid. Columns are selected in
 * lower case. Where a column is renamed, its alias, such as countdatalistid, lines up with a
 * property like CountDataListId apart from case. GetDefaultSort puts the most recently created
 * checks first. __TableName names a view, while GetQuery reads the base table and builds its own
 * joins.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Utilities.Conflicts.Requests;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;

namespace Ellano.Utilities.Conflicts.Infos
{
    public class Conflict: BaseInfo, IInfo
    {
        public enum Property
        {
            ConflictId,
            ConflictName,
            ReportId,
            Description,
            Roles,
            IsMandatory,
            IsSMS,
            IsEmail,
            ThresoldLevel,
            Frequency,
            RecurringDate,
            RecurringHours,
            ConflictType,
            Stages,
            OverallCount
        }

        public long ConflictId { get; set; }
        public string ConflictName { get; set; }
        public long ReportId { get; set; }
        public string Description { get; set; }
        public string Roles { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsSMS { get; set; }
        public bool IsEmail { get; set; }
        public long ThresoldLevel { get; set; }
        public DateTime RecurringDate { get; set; }
        public string ConflictType { get; set; }
        /// <summary>
        /// GetQuery selects no column for ConflictTypeId or TenureTypeId.
        /// </summary>
        public int ConflictTypeId { get; set; }
        public string TenureType { get; set; }
        public int TenureTypeId { get; set; }
        public int TenureValue { get; set; }
        public DateTime NextRunDate { get; set; }
        public long ConflictLogId { get; set; }
        public string Stages { get; set; }
        public long OverallCount { get; set; }
        /// <summary>
        /// ReportName and SeriesName come from the joined report and series rows, not from the
        /// check row itself.
        /// </summary>
        public string ReportName { get; set; }
        public string SchedulerName { get; set; }
        public string Code { get; set; }
        public long SeriesId { get; set; }
        public string SeriesName { get; set; }
        public bool IsExecuteInAllDistributors { get; set; }
        /// <summary>
        /// CountReportId, DataReportId and the two data list ids arrive through coalesce, so a
        /// missing id or an unmatched report reads as 0 and never as null.
        /// </summary>
        public long CountReportId { get; set; }
        public long DataReportId { get; set; }
        public long CountDataListId { get; set; }
        public long DataDataListId { get; set; }
        public bool IsComparison { get; set; }
        public bool IsComparisonConflict { get; set; }
        public string Query { get; set; }

        public string __TableName => "vw_EllanoUtilities_ConflictsInfo";

        /// <summary>
        /// Newest first by CreatedDate, which GetQuery reads from c.createddate.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.DESC));
            return list;
        }

        public override Select GetQuery()
        {
            // The array length must equal the number of slots filled below. A larger size leaves
            // null entries, and a smaller one throws IndexOutOfRangeException at the first slot
            // past the end.
            string[] columns = new string[43];
            columns[0] = "c.conflictid";
            columns[1] = "c.isexecuteinalldistributors";
            // Example: take a check with countreportid 7, where report 7 has datalistid 12, and a
            // null datareportid. It yields countreportid 7, countdatalistid 12, datareportid 0 and
            // datadatalistid 0, because the dr join matches nothing.
            columns[2] = "coalesce(c.countreportid, 0) as countreportid";
            columns[3] = "coalesce(c.datareportid, 0) as datareportid";
            columns[4] = "coalesce(cr.datalistid, 0) as countdatalistid";
            columns[5] = "coalesce(dr.datalistid, 0) as datadatalistid";
            columns[6] = "c.iscomparison";
            columns[7] = "c.iscomparisonconflict";
            columns[8] = "c.conflictname";
            columns[9] = "c.reportid";
            columns[10] = "c.description";
            columns[11] = "c.roles";
            columns[12] = "c.ismandatory";
            columns[13] = "c.issms";
            columns[14] = "c.isemail";
            columns[15] = "c.thresoldlevel";
            columns[16] = "c.recurringdate";
            columns[17] = "c.conflicttype";
            columns[18] = "c.overallcount";
            columns[19] = "c.versionguid";
            columns[20] = "c.createddate";
            columns[21] = "c.createdby";
            columns[22] = "c.lastupdateddate";
            columns[23] = "c.lastupdatedby";
            columns[24] = "c.statusid";
            columns[25] = "c.latid";
            columns[26] = "c.lngid";
            columns[27] = "c.sourceid";
            columns[28] = "c.remoteid";
            columns[29] = "c.ownerid";
            columns[30] = "c.ipaddress";
            columns[31] = "c.tenantid";
            columns[32] = "r.reportname";
            columns[33] = "c.code";
            columns[34] = "c.conflictlogid";
            columns[35] = "c.tenuretype";
            columns[36] = "c.tenurevalue";
            columns[37] = "c.nextrundate";
            // conflictid is selected a second time under the alias pk_id, so the key can be read
            // under that fixed name as well as under its own.
            columns[38] = "c.conflictid AS pk_id";
            columns[39] = "c.query";
            columns[40] = "c.seriesid";
            columns[41] = "c.stageid";
            columns[42] = "s.seriesname";
            // The series join is inner, so a check whose seriesid matches no row in ellano_series
            // is left out of every result. The report joins are outer, so a missing report only
            // leaves reportname or a data list id empty.
            return (new Select("ellanoutilities_conflicts c")).Columns(columns).LeftOuterJoin("ellanoanalytics_reports r", Exp.EqColumns("c.reportid", "r.reportid")).InnerJoin("ellano_series s", Exp.EqColumns("c.seriesid", "s.seriesid")).LeftOuterJoin("ellanoanalytics_reports cr", Exp.EqColumns("cr.reportid", "c.countreportid")).LeftOuterJoin("ellanoanalytics_reports dr", Exp.EqColumns("dr.reportid", "c.datareportid"));
        }
    }
}
