/*
 * Links a portlet to a Lob by id and carries the Lob's name. It reads from the view named by
 * __TableName and adds no custom query. Default ordering is LobPortletId ascending.
 */
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Platform.Navigation.Infos
{
	public class LobPortlet: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long LobPortletId {get; set;}

		/// <summary>
		/// PortletId is a string here, while the other types in these files hold portlet ids as
		/// long.
		/// </summary>
		public string PortletId {get; set;}

		public long LobId {get; set;}
		public string LobName {get; set;}
		#endregion

		public enum Property 
		{ 
			PortletId,
			LobId,
			LobPortletId,
		}

		public string __TableName {
			get { return "vw_EllanoNavigation_LobPortletInfo"; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(Property.LobPortletId.ToString(), SortOrder.Ascending));

			return sort;
		}

		public LobPortlet()
		{
		}
	}
}
