/*
 * Describes one role's permissions on one report: the role and report ids, their names, and flags
 * for changing, viewing and excluding view, plus the report-wide ViewAll flag. GetQuery reads the
 * role-to-report link table and inner-joins reports and roles to fill in the names and the report
 * flag. __TableName returns a separate view name, and GetDefaultSort groups the rows by role.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : ReportRoles(Info Class)
    ///</summary>
    public class ReportRole : BaseInfo, IInfo
    {
        ///<summary>
        ///ReportRoleId
        ///</summary>
        public long ReportRoleId { get; set; }
        ///<summary>
        ///RoleId
        ///</summary>
        public long RoleId { get; set; }
        ///<summary>
        ///RoleName
        ///</summary>
        public string RoleName { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        ///<summary>
        ///ReportName
        ///</summary>
        public string ReportName { get; set; }
        ///<summary>
        ///ChangeReport
        ///</summary>
        public bool ChangeReport { get; set; }
        ///<summary>
        ///ViewReport
        ///</summary>
        public bool ViewReport { get; set; }
        ///<summary>
        ///ExcludeViewReport
        ///</summary>
        public bool ExcludeViewReport { get; set; }
        ///<summary>
        ///ViewAll
        ///</summary>
        public bool ViewAll { get; set; }


        public string __TableName
        {
            get
            {
                return "vw_ellanoanalytics_reportroles";
            }

        }

        /// <summary>
        /// Each member matches a declared property of this class, one to one, though in a different
        /// order from the declarations.
        /// </summary>
        public enum Property
        {
            ReportRoleId,
            RoleId,
            ReportId,
            RoleName,
            ReportName,
            ViewReport,
            ChangeReport,
            ExcludeViewReport,
            ViewAll
         }

        public override Select GetQuery()
        {
            // Column names carry their table because reportid and roleid exist in more than one
            // joined table. reportname, viewall and rolename come from the joined tables rather
            // than from the link table.
            string[] WithTable = new string[] { "ellanoanalytics_reportroles.reportroleid",
                                                "ellanoanalytics_reportroles.roleid",
                                                "ellanoanalytics_reportroles.reportid",
                                                "ellanoanalytics_reportroles.changereport",
                                                "ellanoanalytics_reportroles.viewreport",
                                                "ellanoanalytics_reportroles.excludeviewreport",
                                                "ellanoanalytics_reports.reportname",
                                                "ellanoanalytics_reports.viewall",
                                                "ellanoanalytics_reports.changeall",
                                                "ellanopermissions_roles.rolename"
                                                } ;

            // Inner joins drop any link row whose report id or role id has no match, so such a
            // link yields no row at all.
            return new Select("ellanoanalytics_reportroles")
                    .Columns(WithTable)
                    .InnerJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoanalytics_reports.reportid", "ellanoanalytics_reportroles.reportid"))
                    .InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellanoanalytics_reportroles.roleid"));
        }
        /// <summary>
        /// Orders by RoleId ascending, so all the links of one role come out together.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("RoleId", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
