/*
 * Describes a portlet group with its display position, icon and a view-all flag. It is read
 * directly from the ellano_portletgroups table, with no custom query. Default ordering is
 * DisplayIndex ascending, so groups come back in display order.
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
	public class PortletGroup: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletGroupId {get; set;}

		public string PortletGroupName {get; set;}
		public int DisplayIndex {get; set;}
		public bool ViewAll {get; set;}
		public string IconName {get; set;}
		#endregion

		public enum Property 
		{ 
			PortletGroupId,
			PortletGroupName,
			IconName,
			DisplayIndex,
			CreatedDate,
			CreatedBy, 
			StatusId,
			LastUpdatedBy,
			LastUpdatedDate,
			StatusName,
			/// <summary>
			/// TenantId through RemoteId are enum keys that this class declares no property for.
			/// </summary>
			TenantId, SourceId, LatId, LngId, OwnerId, VersionGuid, RemoteId,
			ViewAll
		}

		public string __TableName {
			get { return "ellano_portletgroups"; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(Property.DisplayIndex.ToString(), SortOrder.Ascending));

			return sort;
		}

		public PortletGroup()
		{
		}
	}
}
