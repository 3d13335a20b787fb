/*
 * Maps rows of ellano_portletroles, which pair dashboard and portlet ids with a role id and an
 * exclude flag. GetQuery selects the whole table with no column list, join or filter, and
 * GetDefaultSort orders by roleid ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Navigation.Infos
{
	public class DashboardRole : BaseInfo, IInfo
	{
			

		public long DashboardRoleId {get; set;}
		public long PortletRoleId {get; set;}
		public long RoleId {get; set;}
		public string RoleName {get; set;}
		public long DashboardId {get; set;}
		public long PortletId {get; set;}
		public string DashboardName {get; set;}
		public bool IsExclude {get; set;}
		public long InternalRoleId {get; set;}
		
		public string __TableName
		{
		  get
		  {
			return "ellano_portletroles";
		  }
		}


		public override Select GetQuery()
		{
			return new Select("ellano_portletroles"); 
		} 
		
		public SortList GetDefaultSort()
		{
			// With roleid as the only key, rows that share a role have no fixed order among
			// themselves.
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("roleid", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			DashboardRoleId,
			RoleId,
			DashboardId,
			RoleName,
			DashboardName,
			PortletId,
			PortletRoleId,
			
		}
	} 
}
