/*
 * Describes a navigation portlet together with the title of its installed app and the name of its
 * group. GetQuery builds the select from ellano_portlets and left-outer-joins the installed-app
 * and portlet-group tables. GetDefaultSort orders by PortletIndex. The class is marked
 * Serializable, and __TableName is kept out of data-contract output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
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
	[Serializable]
	public class Portlet: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletId {get; set;}

		public string PortletName {get; set;}

		public int PortletIndex {get; set;}

		public long InstalledAppId {get; set;}

		/// <summary>
		/// Roles is one string, filled straight from ellano_portlets.roles.
		/// </summary>
		public string Roles {get; set;}

		public string AppTitle {get; set;}

		public bool IsMandatory {get; set;}

		public long PortletGroupId {get; set;}

		public string PortletGroupName {get; set;}

		public bool IsTrackable {get; set;}

		public bool ViewAllStages {get; set;}

		/// <summary>
		/// LobIds is not among the columns GetQuery selects, so it stays at its default null until
		/// a caller sets it.
		/// </summary>
		public List<LobPortlet> LobIds {get; set;}
		#endregion

		/// <summary>
		/// Member names become string keys through ToString(), as GetDefaultSort does, so renaming
		/// a member changes the key that is sent to the sorter.
		/// </summary>
		public enum Property 
		{ 
			PortletId,
			PortletName,
			PortletIndex,
			CreatedDate,
			CreatedByName,
			PortletGroupId,
			CreatedBy, 
			StatusId,
			InstalledAppId,
			InstalledAppName,
			LastUpdatedBy,
			LastUpdateByName, 
			LastUpdatedDate,
			StatusName,
			TenantId,
			Roles,
			IsMandatory,
			LobId,
		}

		/// <summary>
		/// IgnoreDataMember keeps the table name out of data-contract serialization.
		/// </summary>
		[IgnoreDataMember]
		public string __TableName {
			get { return "info_ellanonavigation_portlets"; }
		}

		public override Select GetQuery()
		{
			// Column names are lower-case table.column strings; app title and group name come from
			// the joined tables, and the rest are columns of ellano_portlets.
			string[] columns = {"ellano_portlets.portletid", "ellano_portlets.portletname", "ellano_portlets.portletindex", "ellano_portlets.roles", "ellano_portlets.tenantid", "ellano_portlets.ismandatory",
			"ellano_portlets.statusid", "ellano_portlets.createddate", "ellano_portlets.createdby", "ellano_portlets.lastupdateddate", "ellano_portlets.lastupdatedby", "ellano_portlets.latid", "ellano_portlets.lngid", "ellano_portlets.sourceid", "ellano_portlets.ownerid", "ellano_portlets.remoteid", "ellano_installedapps.apptitle", "ellano_portlets.installedappid", "ellano_portlets.versionguid", "ellano_portlets.portletgroupid", "ellano_portlets.istrackable", 
            "ellano_portletgroups.portletgroupname","ellano_portlets.viewallstages"};
			
			// Both joins are left outer, so every portlet row is kept. A portlet with no matching
			// installed app or group still appears, with apptitle or portletgroupname null.
			return new Select("ellano_portlets")
				.Columns(columns)
				.LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_portlets.installedappid", "ellano_installedapps.installedappid"))
				.LeftOuterJoin("ellano_portletgroups", Exp.EqColumns("ellano_portlets.portletgroupid", "ellano_portletgroups.portletgroupid"));
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			// Orders by PortletIndex ascending; for example, portlets with indexes 3, 1, 2 come
			// back as 1, 2, 3.
			sort.Add(new Sort(Property.PortletIndex.ToString(), SortOrder.Ascending));

			return sort;
		}

		public Portlet()
		{
		}
	}
}
