/*
 * Maps a user's placement of a portlet, with its display index and groupable status, and joins in
 * the portlet's name, index, installed app and roles. GetQuery starts from portlets and
 * inner-joins user portlets on portletid, so each row is one user's entry for an existing portlet.
 * A user portlet pointing at a missing portlet is not returned. Results sort by DisplayIndex
 * ascending, with the name taken from the Property enum.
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
    
	public class UserPortlet : BaseInfo, IInfo
	{
		#region Constructors

		public UserPortlet()
		{
		}
    
        #endregion

		public enum Property {
			/// <summary>
			/// The enum names the audit, tenant and status columns as well, so callers can refer to
			/// them even though only PortletId, UserPortletId, DisplayIndex, UserId,
			/// GroupableStatusId and PortletName exist as properties here.
			/// </summary>
			PortletId, UserPortletId, DisplayIndex, UserId, CreatedDate, GroupableStatusId, CreatedBy, StatusId, LastUpdatedBy, LastUpdatedDate, StatusName, TenantId, SourceId, LatId, LngId, OwnerId, VersionGuid, RemoteId
			}

        #region Properties

        public long PortletId { get; set; }

        public long UserPortletId { get; set; }

        public int DisplayIndex { get; set; }

        public long UserId { get; set; }

        public long GroupableStatusId { get; set; }

        public string PortletName { get; set; }

        #endregion
  
        #region IInfo Properties

		public string __TableName
		{
			 get
			 {
				 return "vw_EllanoNavigation_UserPortletInfo";
			 }
		}
        #endregion

		public SortList GetDefaultSort()
		{
			SortList sl = new SortList();
			sl.Add(new Sort(UserPortlet.Property.DisplayIndex.ToString(), SortOrder.Ascending));
			return sl;
		}

        #region "Get Queries"

        public override Select GetQuery()
        {
            // Nearly every column comes from ellano_userportlets; only portletname, portletindex,
            // installedappid and roles are read from ellano_portlets. The status and audit fields
            // therefore describe the user's placement, not the portlet.
            string[] columns = {
                                   "ellano_userportlets.userportletid",
								   "ellano_userportlets.userid",
                                   "ellano_userportlets.portletid",
                                   "ellano_userportlets.groupablestatusid",
								   "ellano_userportlets.displayindex",
								   "ellano_userportlets.tenantid",
                                   "ellano_userportlets.statusid",
                                   "ellano_userportlets.createddate",
                                   "ellano_userportlets.createdby",
                                   "ellano_userportlets.lastupdateddate",
                                   "ellano_userportlets.lastupdatedby",
                                   "ellano_userportlets.latid",
                                   "ellano_userportlets.lngid",
                                   "ellano_userportlets.sourceid",
                                   "ellano_userportlets.ownerid",
                                   "ellano_userportlets.remoteid",
                                   "ellano_userportlets.versionguid",
                                   "ellano_userportlets.ipaddress",
								   "ellano_portlets.portletname",
								   "ellano_portlets.portletindex",
								   "ellano_portlets.installedappid",
                                   "ellano_portlets.roles"
                               };

            Select qry =
                new Select("ellano_portlets").
                    Columns(columns).
			InnerJoin("ellano_userportlets", Exp.EqColumns("ellano_portlets.portletid", "ellano_userportlets.portletid"))
			
            ;

            return qry;
        }

        #endregion
    }
    #endregion
}
