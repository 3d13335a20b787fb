/*
 * Links a role to a portlet group, carrying the role and group names and an include/exclude flag.
 * It reads from the view named by __TableName. Default ordering is RoleId ascending, so all links
 * for one role sit next to each other.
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
	public class PortletGroupRole: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletGroupRoleId {get; set;}

		public long RoleId {get; set;}
		public string RoleName {get; set;}
		public long PortletGroupId {get; set;}
		public string PortletGroupName {get; set;}

        /// <summary>
		/// IsExclude Check if the role, is included or excluded
		/// </summary>
		public bool IsExclude { get; set; }

		/// <summary>
		/// The Property enum has no key for InternalRoleId or IsExclude, so neither can be used as
		/// a sort key through that enum.
		/// </summary>
		public long InternalRoleId { get; set; }
		#endregion

		public enum Property 
		{ 
			PortletGroupRoleId,
			RoleId,
			PortletGroupId,
			RoleName,
			PortletGroupName,
		}

		public string __TableName {
			get { return "vw_EllanoNavigation_PortletGroupRoleInfo"; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(Property.RoleId.ToString(), SortOrder.Ascending));

			return sort;
		}

		public PortletGroupRole()
		{
		}
	}
}
