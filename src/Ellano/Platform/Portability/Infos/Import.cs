/*
 * Info row for one import run, with the query that lists runs along with readable extras. GetQuery
 * selects the import's own columns, left-joins users on createdby to get the creator's username as
 * createdbyname, and left-joins portability providers to get the provider name. It also computes
 * an importstatus text from importstatusid. GetDefaultSort puts the highest ImportId first.
 * Properties such as ErrorFilePath, ControllerClass, Count, LineNumber and Notes have no column in
 * this query.
 */
using System;
using System.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Sql = Ellano.Data.Sql;

namespace Ellano.Platform.Portability.Infos
{
    public class Import : BaseInfo, IInfo
    {

        public enum Property
        {
            ImportId,
            ImportCode,
            PortabilityProviderId,
            ImportDefinitionName,
            ImportFilePath,
            ErrorCount,

            UpdatedCount,
            ImportedCount,
            PortalId,
            CreatedBy,
            CreatedByName,
            CreatedDate
        }
        public long ImportId { get; set; }
        public string ImportCode { get; set; }
        public string Description { get; set; }
        public string ImportFilePath { get; set; }
        public string ActualPath { get; set; }
        public long PortabilityProviderId { get; set; }
        public string PortabilityProviderName { get; set; }
        public int ErrorCount { get; set; }
        public int UpdatedCount { get; set; }
        public int ImportedCount { get; set; }
        public string ErrorFilePath { get; set; }
        public string ControllerClass { get; set; }
        public long BranchId { get; set; }
        public long Count { get; set; }
        public long ImportLogId { get; set; }
        public long LineNumber { get; set; }
        public long LogTypeId { get; set; }
        public string Notes { get; set; }

        public string CreatedByName { get; set; }
        public DateTime CreatedByDate { get; set; }

        public string __TableName => "info_ellanoportable_imports";
        public override Sql.Select GetQuery()
        {

            // The CASE maps status ids to text: 1 gives Draft, 2 Process, 3 Aborted and 4
            // Complete, while any other value, null included, gives null; for example
            // importstatusid 3 yields 'Aborted'. The ::text casts are PostgreSQL syntax.
            string[] columns = new string[] { "ellanoportable_imports.importid", "ellanoportable_imports.portabilityproviderid", "ellanoportable_imports.importfilepath", "ellanoportable_imports.actualpath", "ellanoportable_imports.branchid", "ellanoportable_imports.importedcount", "ellanoportable_imports.importstatusid", "ellanoportable_imports.errorcount", "ellanoportable_imports.versionguid", "ellanoportable_imports.createdby", "ellanoportable_imports.createddate", "ellanoportable_imports.tenantid", "ellanocmn_users.username AS createdbyname", "ellanoportable_portabilityproviders.portabilityprovidername", "ellanoportable_imports.lastupdateddate", " CASE WHEN ellanoportable_imports.importstatusid = 1 THEN 'Draft'::text WHEN ellanoportable_imports.importstatusid = 2 THEN 'Process'::text WHEN ellanoportable_imports.importstatusid = 3 THEN 'Aborted'::text WHEN ellanoportable_imports.importstatusid = 4 THEN 'Complete'::text ELSE NULL::text END AS importstatus" };

            // Both joins are left outer, so an import whose creator or provider row is missing
            // still appears, with createdbyname or portabilityprovidername null.
            return new Sql.Select("ellanoportable_imports")
                .Columns(columns)
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoportable_imports.createdby","ellanocmn_users.userid"))
                .LeftOuterJoin("ellanoportable_portabilityproviders", Exp.EqColumns("ellanoportable_imports.portabilityproviderid", "ellanoportable_portabilityproviders.portabilityproviderid"))
            ;
        }

        public SortList GetDefaultSort()
        {
            SortList funcSort = new SortList();
            // Descending, so the latest import id comes first.
            funcSort.Add(new Sort("ImportId", SortOrder.Descending));
            return funcSort;
        }

    }
}
