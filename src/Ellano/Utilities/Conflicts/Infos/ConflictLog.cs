/*
 * Read model for past runs of checks. GetQuery starts from ellanoutilities_conflicts and
 * inner-joins both the log and the check's report, giving one row for each log row that has a
 * check and a report. Threshold, status, type, count and created date come from the log alias cl,
 * and the descriptive settings come from the check alias c. The default sort puts the newest runs
 * first.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;

namespace Ellano.Utilities.Conflicts.Infos
{
    /// <summary>
    /// One row per run of a check, with the check's settings joined in from
    /// ellanoutilities_conflicts.
    /// </summary>
    public class ConflictLog : BaseInfo, IInfo
    {
        public enum Property
        {
            ConflictLogId,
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

        public long ConflictLogId { get; set; }
        public int Count { get; set; }
        public string Description { get; set; }
        public string Roles { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsSMS { get; set; }
        public bool IsEmail { get; set; }
        public long ThresoldLevel { get; set; }
        public DateTime RecurringDate { get; set; }
        public string ConflictType { get; set; }
        public string TenureType { get; set; }
        public int TenureTypeId { get; set; }
        public int TenureValue { get; set; }
        public DateTime NextRunDate { get; set; }
        public long ConflictId { get; set; }
        public long OverallCount { get; set; }
        public string ReportName { get; set; }
        public string SchedulerName { get; set; }
        public string Code { get; set; }
        public long SeriesId { get; set; }
        public string SeriesName { get; set; }

        /// <summary>
        /// Names the log table, which GetQuery reaches as the joined alias cl and not as its FROM
        /// table.
        /// </summary>
        public string __TableName => "EllanoUtilities_ConflictsLog";

        /// <summary>
        /// The only createddate column GetQuery selects is cl.createddate, the date of the run and
        /// not of the check.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.DESC));
            return list;
        }

        public override Select GetQuery()
        {
            // Thirty-two slots, filled from 0 to 31, so the size must track the assignments below.
            string[] columns = new string[32];
            columns[0] = "c.conflictname";
            columns[1] = "c.reportid";
            columns[2] = "c.description";
            columns[3] = "c.roles";
            columns[4] = "c.ismandatory";
            columns[5] = "c.issms";
            columns[6] = "c.isemail";
            columns[7] = "cl.thresoldlevel";
            columns[8] = "c.recurringdate";
            columns[9] = "cl.conflictlogid";
            columns[10] = "c.code";
            columns[11] = "c.versionguid";
            columns[12] = "c.createdby";
            columns[13] = "c.lastupdateddate";
            columns[14] = "c.lastupdatedby";
            columns[15] = "cl.statusid";
            columns[16] = "c.latid";
            columns[17] = "c.lngid";
            columns[18] = "c.sourceid";
            columns[19] = "c.remoteid";
            columns[20] = "c.ownerid";
            columns[21] = "c.ipaddress";
            columns[22] = "c.tenantid";
            columns[23] = "r.reportname";
            // conflictlogid is selected three times: plainly, as expr1 and as pk_id, the last
            // giving the key under the fixed name pk_id.
            columns[24] = "cl.conflictlogid AS expr1";
            columns[25] = "cl.conflicttype";
            columns[26] = "cl.count";
            columns[27] = "c.overallcount";
            columns[28] = "c.conflictid";
            columns[29] = "cl.createddate";
            columns[30] = "c.stageid";
            columns[31] = "cl.conflictlogid AS pk_id";
            // Both joins are inner. A check with no runs yields no row, and a run is also dropped
            // when its check's reportid matches no report.
            return (new Select("ellanoutilities_conflicts c")).Columns(columns).InnerJoin("ellanoutilities_conflictslog cl", Exp.EqColumns("c.conflictid", "cl.conflictid")).InnerJoin("ellanoanalytics_reports r", Exp.EqColumns("c.reportid", "r.reportid"));
        }
    }
}
