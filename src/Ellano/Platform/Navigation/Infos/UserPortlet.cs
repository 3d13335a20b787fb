/*
 * Describes a portlet as placed in one user's list, with that user's display position and
 * groupable status. GetQuery starts from ellano_portlets and inner-joins ellano_userportlets. It
 * takes the user-specific columns from the link table and the name, index, installed app and roles
 * from the portlet. Default ordering is the user's DisplayIndex rather than the portlet's own
 * PortletIndex.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Enums;
using Ellano.Platform.System.Utilities;
using Ellano.Helpers.JsonHelper;
using Ellano.Platform.Navigation.Utilities;

namespace Ellano.Platform.Navigation.Infos
{
	public class UserPortlet : BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletId {get; set;}
		public long UserPortletId {get; set;}
		public int DisplayIndex {get; set;}
		public long UserId {get; set;}
		public long GroupableStatusId {get; set;}
		public string PortletName {get; set;}
		#endregion

		public enum Property 
		{ 
			PortletId, UserPortletId, DisplayIndex, UserId, CreatedDate, GroupableStatusId, 
			CreatedBy, 
			StatusId,
			LastUpdatedBy,
			LastUpdatedDate,
			StatusName,
			TenantId, SourceId, LatId, LngId, OwnerId, VersionGuid, RemoteId

		}

		public string __TableName {
			get { return "vw_EllanoNavigation_UserPortletInfo"; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(UserPortlet.Property.DisplayIndex.ToString(), SortOrder.Ascending));

			return sort;
		}

		public override Select GetQuery()
		{
			string[] columns = {"ellano_userportlets.userportletid", "ellano_userportlets.userid", "ellano_userportlets.portletid", "ellano_userportlets.groupablestatusid", "ellano_userportlets.displayindex", "ellano_userportlets.tenantid", "ellano_userportlets.statusid", "ellano_userportlets.createddate", "ellano_userportlets.createdby", "ellano_userportlets.lastupdateddate", "ellano_userportlets.lastupdatedby", "ellano_userportlets.latid", "ellano_userportlets.lngid", "ellano_userportlets.sourceid", "ellano_userportlets.ownerid", "ellano_userportlets.remoteid", "ellano_userportlets.versionguid", "ellano_userportlets.ipaddress", "ellano_portlets.portletname", "ellano_portlets.portletindex", "ellano_portlets.installedappid", "ellano_portlets.roles"};
			
			// With an inner join, a portlet that no user has added yields no row, and each user
			// link yields one row, so a portlet added by three users appears three times.
			return new Select("ellano_portlets")
				.Columns(columns)
				.InnerJoin("ellano_userportlets", Exp.EqColumns("ellano_portlets.portletid", "ellano_userportlets.portletid"));
		}

		public UserPortlet()
		{
		}
	}
}
