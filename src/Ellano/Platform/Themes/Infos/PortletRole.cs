/*
 * Maps a role's link to a single portlet, with an exclude flag, along with the role's name and
 * internal id and the portlet's name and installed app. GetQuery starts from portlets, inner-joins
 * the portlet-role links on portletid, then joins roles on roleid. A link is returned only when
 * both its portlet and its role rows exist. Results sort by RoleId ascending by default.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
	#region Entity Class

	public class PortletRole : BaseInfo, IInfo
	{
		#region Constructors

		public PortletRole()
		{
		}

		#endregion

		#region Properties

		public long PortletRoleId { get; set; }

		public long RoleId { get; set; }

		public string RoleName { get; set; }

		public long PortletId { get; set; }

		public string PortletName { get; set; }

		public bool IsExclude { get; set; }

		public long InternalRoleId { get; set; }

		public long InstalledAppId { get; set; }

		public enum Property
		{
			PortletRoleId, RoleId, PortletId, RoleName, PortletName, IsExclude, InstalledAppId, StatusId
		}

		#endregion

		#region IInfo Properties

		public string __TableName
		{
			get
			{
				return "vw_ellanonavigation_portletroleinfo";
			}
		}
		#endregion

		public override Select GetQuery()
		{
			// No aliases are used, so every column carries its full table name; statusid is read
			// from the link table, so the StatusId member of Property names the link's status, not
			// the portlet's.
			string[] columns = {
								   "ellano_portletroles.portletroleid",
								   "ellano_portletroles.roleid",
                                   "ellanopermissions_roles.rolename",
								   "ellano_portletroles.portletid",
								   "ellano_portlets.portletname",
								   "ellano_portletroles.isexclude",
								   "ellanopermissions_roles.internalroleid",
								   "ellano_portlets.installedappid",
								   "ellano_portletroles.statusid",
							   };
			Select qry =
				new Select("ellano_portlets").
					Columns(columns).
					InnerJoin("ellano_portletroles", Exp.EqColumns("ellano_portlets.portletid", "ellano_portletroles.portletid"))
					.InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellano_portletroles.roleid", "ellanopermissions_roles.roleid"))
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
