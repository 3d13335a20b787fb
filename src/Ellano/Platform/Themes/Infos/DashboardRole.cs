/*
 * Describes one link between a role and a single dashboard, stored in ellano_portletroles. It
 * carries the dashboard id under both DashboardId and PortletId, the link id under two names, and
 * the role name, an exclude flag and an internal role id. The query names only the table, and rows
 * sort by roleid.
 */
using System;
using System.Linq;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class DashboardRole : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DashboardRoleId,
            RoleId,
            DashboardId,
            RoleName,
            DashboardName,
            PortletId,
            PortletRoleId
        }

        public long DashboardRoleId { get; set; }

        public long PortletRoleId { get; set; }

        public long RoleId { get; set; }

        public string RoleName { get; set; }

        public long DashboardId { get; set; }

        public long PortletId { get; set; }

        public string DashboardName { get; set; }
        /// <summary>
        /// Marks the link as an exclusion, matching the ExcludeRoles list on the Portlet request.
        /// </summary>
        public bool IsExclude { get; set; }
        public long InternalRoleId { get; set; }
        public string __TableName
        {
            get { return "ellano_portletroles"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellano_portletroles");
        }

        /// <summary>
        /// Ordered by roleid alone; ties between links for the same role keep no defined order
        /// here.
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort("roleid"));
            return sorts;
        }
    }
}
