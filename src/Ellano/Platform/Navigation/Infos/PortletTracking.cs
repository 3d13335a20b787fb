/*
 * Holds one tracking entry that pairs a portlet and a contact, by id and name, with a TrackTime.
 * It is keyed by the string PortletTrackId and stored in Ellano_UserPortletTrack with no custom
 * query. Unlike the other types here, it derives from NBaseInfo.
 */
using System;
using Ellano.Data.Condition;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Enums;
using Ellano.Platform.System.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	[Serializable]
	public class PortletTracking: NBaseInfo, IInfo
	{
		#region Persistent Properties

		public string PortletTrackId { get; set; }

		public long PortletId { get; set; }

		public string PortletName { get; set; }

		public DateTime TrackTime { get; set; }

		public long ContactId { get; set; }

		public string ContactName { get; set; }

		#endregion

		#region Meta

		public string __TableName
		{
			get { return "Ellano_UserPortletTrack"; }
		}

		public enum Property
		{
			PortletId,
			PortletName,			
			TrackTime,			
			ContactName,
			ContactId,
			CreatedDate,
		}

		#endregion
		
		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			// CreatedDate ascending puts the oldest entries first.
			sort.Add(new Sort("CreatedDate", SortOrder.Ascending));

			return sort;
		}

		public PortletTracking()
		{
		}
	}
}
