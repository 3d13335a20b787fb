/*
 * Describes one role's rights on one viewer of a report: the role, viewer and report ids, the role
 * name, and flags for viewing, changing, excluding view and marking report permissions. GetQuery
 * reads the viewer role table and inner-joins roles to pick up the role name. GetDefaultSort
 * groups the rows by role.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : ViewerRoles(Info Class)
    ///</summary>
    public class ViewerRole : BaseInfo, IInfo
    {
        ///<summary>
        ///ViewerRoleId
        ///</summary>
        public long ViewerRoleId { get; set; }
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
        ///ViewerId
        ///</summary>
        public long ViewerId { get; set; }
        ///<summary>
        ///ViewerName
        ///</summary>
        public string ViewerName { get; set; }
        ///<summary>
        ///ChangeViewer
        ///</summary>
        public bool ChangeViewer { get; set; }
        ///<summary>
        ///ViewViewer
        ///</summary>
        public bool ViewViewer { get; set; }
        ///<summary>
        ///ExcludeViewViewer
        ///</summary>
        public bool ExcludeViewViewer { get; set; }
        ///<summary>
        ///IsReportPermissions
        ///</summary>
        public bool IsReportPermissions { get; set; }
        ///<summary>
        ///ViewAll
        ///</summary>
        public bool ViewAll { get; set; }
        /// <summary>
        /// ReportUniqueId, ViewerName and ViewAll are declared here but are not among the columns
        /// GetQuery selects.
        /// </summary>
        public string ReportUniqueId { get; set; }

        public string __TableName
        {
            get
            {
                return "";
            }

        }

        /// <summary>
        /// Each member matches a declared property of this class.
        /// </summary>
        public enum Property
        {
            ViewerRoleId,
            RoleId,
            ViewerId,
            ReportId,
            RoleName,
            ViewViewer,
            ChangeViewer,
            ExcludeViewViewer,
            ViewAll
         }

        public override Select GetQuery()
        {
            // Columns carry their table name because roleid exists in both joined tables. Every
            // column except rolename comes from the viewer role table.
            string[] WithTable = new string[] { "ellanoanalytics_viewerroles.viewerroleid",
                                                "ellanoanalytics_viewerroles.roleid",
                                                "ellanoanalytics_viewerroles.reportid",
                                                "ellanoanalytics_viewerroles.viewerid",
                                                "ellanoanalytics_viewerroles.changeviewer",
                                                "ellanoanalytics_viewerroles.viewviewer",
                                                "ellanoanalytics_viewerroles.excludeviewviewer",
                                                "ellanoanalytics_viewerroles.isreportpermissions",
                                                "ellanopermissions_roles.rolename"
                                              };

                // The inner join on roleid drops any viewer role whose role id has no row in the
                // roles table.
                return new Select("ellanoanalytics_viewerroles")
               .Columns(WithTable)
               .InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellanoanalytics_viewerroles.roleid"));
                
        }
        /// <summary>
        /// Orders by RoleId ascending, so each role's entries appear together.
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
