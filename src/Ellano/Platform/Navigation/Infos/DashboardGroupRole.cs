/*
 * Maps rows of ellano_portletgrouproles, which carry portlet-group and dashboard-group ids next to
 * a role id and an exclude flag. GetQuery selects the whole table with no columns, joins or
 * filter, and GetDefaultSort orders by roleid.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Navigation.Infos
{
	public class DashboardGroupRole : BaseInfo, IInfo
	{
			

		public long DashboardGroupRoleId {get; set;}
		public long PortletGroupId {get; set;}
		public long PortletGroupRoleId {get; set;}
		public long RoleId {get; set;}
		public string RoleName {get; set;}
		public long DashboardGroupId {get; set;}
		public string DashboardGroupName {get; set;}
		public bool IsExclude {get; set;}
		public long InternalRoleId {get; set;}
		
		public string __TableName
		{
		  get
		  {
			return "ellano_portletgrouproles";
		  }
		}


		public override Select GetQuery()
		{
			return new Select("ellano_portletgrouproles"); 
		} 
		
		public SortList GetDefaultSort()
		{
			// Sorting is on roleid alone, so rows that share a role come back in whatever order
			// the database chooses.
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("roleid", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	/// <summary>
	/// The enum names seven of the class's fields; IsExclude and InternalRoleId have no member
	/// here.
	/// </summary>
	public enum Property
		{
			DashboardGroupRoleId,
			RoleId,
			DashboardGroupId,
			RoleName,
			DashboardGroupName,
			PortletGroupId,
			PortletGroupRoleId,
			
		}
	} 
}
