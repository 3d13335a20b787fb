/*
 * Describes one link between a role and a dashboard group, stored in ellano_portletgrouproles. It
 * carries the group's id under both a dashboard name and a portlet name, the link id likewise, the
 * role id and name, an exclude flag and an internal role id. Its query names only the table, and
 * rows sort by roleid.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class DashboardGroupRole : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DashboardGroupRoleId,
            RoleId,
            DashboardGroupId,
            RoleName,
            DashboardGroupName,
            PortletGroupId,
            PortletGroupRoleId
        }

        public long DashboardGroupRoleId { get; set; }

        public long PortletGroupId { get; set; }

        public long PortletGroupRoleId { get; set; }

        public long RoleId { get; set; }

        public string RoleName { get; set; }

        public long DashboardGroupId { get; set; }

        public string DashboardGroupName { get; set; }
        /// <summary>
        /// Marks the link as an exclusion. The Portlet and PortletGroup requests likewise keep
        /// ExcludeRoles as a separate list from ViewRoles.
        /// </summary>
        public bool IsExclude { get; set; }
        public long InternalRoleId { get; set; }
        public string __TableName
        {
            get { return "ellano_portletgrouproles"; }
        }
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellano_portletgrouproles");
        }
        /// <summary>
        /// The only sort key is roleid, so links that share a role have no further order defined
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
