/*
 * Maps one record of a contact viewing a portlet, with the track time and the contact's and
 * portlet's names, stored in the Ellano_UserPortletTrack table. It derives from NBaseInfo, is
 * marked Serializable and defines no GetQuery of its own. Its default sort is CreatedDate
 * ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using System;
using Ellano.Platform.Data;


namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    [Serializable]	
    public class PortletTracking : NBaseInfo, IInfo
    {
        #region Constructors

		public PortletTracking()
		{
		}
    
        #endregion

	
		public enum Property { PortletId , PortletName , TrackTime , ContactName, ContactId, CreatedDate, PortletTrackId }
		

        #region Properties


	    /// <summary>
	    /// The track id is a string, while the portlet and contact ids are longs.
	    /// </summary>
	    public string PortletTrackId {get; set;}

	    public long PortletId {get; set;}

	    public string PortletName {get; set;}

	    public DateTime TrackTime {get; set;}

      public long ContactId { get; set; }

      public string ContactName { get; set; }

        #endregion

        #region IInfo Properties

		public string __TableName
		{
			 get
			 {
				 return "Ellano_UserPortletTrack";
			 }
		}
        #endregion

		public SortList GetDefaultSort()
		{
			SortList sl = new SortList();
			sl.Add(new Sort("CreatedDate", SortOrder.Ascending));
			
			return sl;
		}
    }
    #endregion
}
