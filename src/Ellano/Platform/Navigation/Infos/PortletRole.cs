/*
 * Links a role to a single portlet with an include/exclude flag, doing at portlet level what
 * PortletGroupRole does for groups. GetQuery starts from ellano_portlets and inner-joins the
 * role-link and roles tables. Each returned row is one role link, carrying the portlet's name and
 * the role's name and internal id. Default ordering is RoleId ascending.
 */
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	public class PortletRole: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletRoleId {get; set;}

		public long RoleId {get; set;}
		public string RoleName {get; set;}
		public long PortletId {get; set;}
		public string PortletName {get; set;}

        /// <summary>
		/// IsExclude Check if the role, is included or excluded
		/// </summary>
		public bool IsExclude { get; set; }

		public long InternalRoleId { get; set; }
		#endregion

		public enum Property 
		{ 
			PortletRoleId,
			RoleId,
			PortletId,
			RoleName,
			PortletName,
		}

		public string __TableName {
			get { return "vw_ellanonavigation_portletroleinfo"; }
		}

		public override Select GetQuery()
		{
			string[] columns = {"ellano_portletroles.portletroleid", "ellano_portletroles.roleid", "ellanopermissions_roles.rolename", "ellano_portletroles.portletid", "ellano_portlets.portletname", "ellano_portletroles.isexclude", "ellanopermissions_roles.internalroleid", "ellano_portlets.installedappid"};
			
			// Both joins are inner, so a link whose portlet or role row is missing yields no row.
			// A portlet with no role links yields none either.
			return new Select("ellano_portlets")
				.Columns(columns)
				.InnerJoin("ellano_portletroles", Exp.EqColumns("ellano_portlets.portletid", "ellano_portletroles.portletid"))
				.InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellano_portletroles.roleid", "ellanopermissions_roles.roleid"));
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(Property.RoleId.ToString(), SortOrder.Ascending));

			return sort;
		}

		public PortletRole()
		{
		}
	}
}
