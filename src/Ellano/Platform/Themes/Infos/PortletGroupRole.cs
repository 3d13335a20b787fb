/*
 * Maps a role's membership in a portlet group, with an exclude flag, to one row. GetQuery builds
 * the join that supplies it: roles are inner-joined to portlet-group role links on roleid, and
 * those links to portlet groups on portletgroupid. A link therefore yields a row only when both
 * its role and its group exist. GetDefaultSort orders results by RoleId ascending.
 */
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

	public class PortletGroupRole : BaseInfo, IInfo
	{
		#region Constructors

		public PortletGroupRole()
		{
		}

		#endregion

		#region Properties

		public long PortletGroupRoleId { get; set; }

		public long RoleId { get; set; }

		public string RoleName { get; set; }

		public long PortletGroupId { get; set; }

		public string PortletGroupName { get; set; }

		public bool IsExclude { get; set; }

		public long InternalRoleId { get; set; }
		#endregion

		#region IInfo Properties

		public string __TableName
		{
			get
			{
				return "vw_EllanoNavigation_PortletGroupRoleInfo";
			}
		}

        public enum Property
        {
            PortletGroupRoleId,
            RoleId,
            PortletGroupId,
            RoleName,
            PortletGroupName,
        }
		#endregion

		public override Select GetQuery()
		{
			// Each entry is qualified by roles, pgroles or pg, the aliases given with the table
			// names in the query below, so renaming an alias there means renaming it here too.
			string[] columns = {
								   "pgroles.portletgroupid",
								   "pg.portletgroupname",
								   "pgroles.roleid",
								   "roles.rolename",
								   "pgroles.portletgrouproleid",
								   "pgroles.isexclude",
								   "roles.internalroleid",
							   };
			Select qry =
				new Select("ellanopermissions_roles roles").
					Columns(columns).
					InnerJoin("ellano_portletgrouproles pgroles", Exp.EqColumns("roles.roleid", "pgroles.roleid"))
					.InnerJoin("ellano_portletgroups pg", Exp.EqColumns("pgroles.portletgroupid", "pg.portletgroupid"))
					;

			return qry;
		}

		public SortList GetDefaultSort()
		{
			SortList sl = new SortList();
			sl.Add(new Sort("RoleId", SortOrder.Ascending));

			return sl;
		}
	}
	#endregion
}
